/*
 * Declares no fields, so it encodes to zero bytes unless kept extension data is present.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetLuckyIndianaUserInfoReq")]
  public class GetLuckyIndianaUserInfoReq : IExtensible
  {
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
