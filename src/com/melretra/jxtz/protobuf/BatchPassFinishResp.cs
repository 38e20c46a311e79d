/*
 * Reply with no fields of its own; it only acknowledges the batch and keeps any unknown fields in
 * the extension object.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"BatchPassFinishResp")]
  public class BatchPassFinishResp : IExtensible
  {
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
