using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Claims the sign-in reward of one day (today or a make-up day).
  /// </summary>
  [Serializable, ProtoContract(Name=@"TakeSignDailyRewardReq")]
  public class TakeSignDailyRewardReq : IExtensible
  {
    private int _day;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int day
    {
      get { return _day; }
      set { _day = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
