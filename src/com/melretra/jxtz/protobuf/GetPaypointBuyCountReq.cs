using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Asks how often each pay point was bought; carries no fields.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GetPaypointBuyCountReq")]
  public class GetPaypointBuyCountReq : IExtensible
  {
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
