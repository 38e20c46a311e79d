/*
 * Sends one required string in field 1; it starts null because nothing initializes it, and being
 * required it is written even when empty, while undeclared incoming fields are retained.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"TakeActivityStartGameBaseRewardsReq")]
  public class TakeActivityStartGameBaseRewardsReq : IExtensible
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
