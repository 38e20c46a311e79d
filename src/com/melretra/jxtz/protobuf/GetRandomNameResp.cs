/*
 * Returns one required string in field 1 with no initializer, so it starts null; being required,
 * an empty value is still written as a zero-length field.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetRandomNameResp")]
  public class GetRandomNameResp : IExtensible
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
