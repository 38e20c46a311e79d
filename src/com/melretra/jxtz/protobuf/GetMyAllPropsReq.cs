using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Asks for every prop the player holds; carries no fields.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetMyAllPropsReq")]
  public class GetMyAllPropsReq : IExtensible
  {
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
