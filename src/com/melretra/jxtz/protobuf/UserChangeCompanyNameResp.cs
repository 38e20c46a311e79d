/*
 * Declares no fields, so an instance encodes to zero bytes unless retained extension data exists.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"UserChangeCompanyNameResp")]
  public class UserChangeCompanyNameResp : IExtensible
  {
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
