using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Asks for the missions of one effect type (1 daily tasks, 2 achievements).
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetMissionStatusReq")]
  public class GetMissionStatusReq : IExtensible
  {
    private int _effectType;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int effectType
    {
      get { return _effectType; }
      set { _effectType = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
