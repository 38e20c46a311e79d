/*
 * Wraps one required string in field 1 that starts null; being required, it is written even when
 * empty, and unknown incoming fields go to the extension object.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetActivityStartGameRankReq")]
  public class GetActivityStartGameRankReq : IExtensible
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
