using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Keep-alive; carries no fields, so it serializes to nothing.
  /// </summary>
  [Serializable, ProtoContract(Name=@"KeepAliveReq")]
  public class KeepAliveReq : IExtensible
  {
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
