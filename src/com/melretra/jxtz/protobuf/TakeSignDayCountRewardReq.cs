/*
 * Request with a single required int under field 1.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Claims the chest for a total number of signed days.
  /// </summary>
  [Serializable, ProtoContract(Name=@"TakeSignDayCountRewardReq")]
  public class TakeSignDayCountRewardReq : IExtensible
  {
    private int _totalDay;
    /// <summary>
    /// IsRequired writes it even when 0; a negative value would take ten bytes as a
    /// two's-complement varint.
    /// </summary>
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int totalDay
    {
      get { return _totalDay; }
      set { _totalDay = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
