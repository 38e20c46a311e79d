/*
 * Sends a single required string in field 1 with no initializer, so it starts null; protobuf-net
 * writes it even when empty, and unrecognized fields are kept.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetMyActivityStartGameRankReq")]
  public class GetMyActivityStartGameRankReq : IExtensible
  {
    private string _rankType;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.Default)]
    public string rankType
    {
      get { return _rankType; }
      set { _rankType = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
