using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Asks for the sign-in state; carries no fields.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetSignStatusReq")]
  public class GetSignStatusReq : IExtensible
  {
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
