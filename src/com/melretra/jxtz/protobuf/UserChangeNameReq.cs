/*
 * Sends a single required string in field 1 that starts null; protobuf-net writes it even when
 * empty, and keeps undeclared incoming fields.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"UserChangeNameReq")]
  public class UserChangeNameReq : IExtensible
  {
    private string _name;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
