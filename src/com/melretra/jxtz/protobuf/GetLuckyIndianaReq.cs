/*
 * Sends two required ints in fields 1 and 2, each written even at zero as a varint, where any
 * negative value costs ten bytes on the wire.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetLuckyIndianaReq")]
  public class GetLuckyIndianaReq : IExtensible
  {
    private int _type;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }

    private int _count;
    [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
