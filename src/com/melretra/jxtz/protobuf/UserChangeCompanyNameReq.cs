/*
 * Sends one required string in field 1 with no initializer, so it starts null; being required, an
 * empty value is still written, and unknown incoming fields are kept for re-encoding.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"UserChangeCompanyNameReq")]
  public class UserChangeCompanyNameReq : IExtensible
  {
    private string _companyName;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.Default)]
    public string companyName
    {
      get { return _companyName; }
      set { _companyName = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
