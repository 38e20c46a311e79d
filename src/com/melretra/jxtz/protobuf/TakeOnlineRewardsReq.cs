/*
 * Sends one required int in field 1 as a varint, written even at zero; a value such as 30 fits in
 * one byte, a negative one needs ten.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"TakeOnlineRewardsReq")]
  public class TakeOnlineRewardsReq : IExtensible
  {
    private int _min;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int min
    {
      get { return _min; }
      set { _min = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
