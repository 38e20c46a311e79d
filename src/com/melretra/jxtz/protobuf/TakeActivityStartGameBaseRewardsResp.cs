/*
 * Returns a repeated PropCount list in field 1; the readonly list exists from construction, so
 * decoded entries are appended and a reply with none leaves it empty, not null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"TakeActivityStartGameBaseRewardsResp")]
  public class TakeActivityStartGameBaseRewardsResp : IExtensible
  {
    private readonly List<PropCount> _propCounts = new List<PropCount>();
    [ProtoMember(1, DataFormat = DataFormat.Default)]
    public List<PropCount> propCounts
    {
      get { return _propCounts; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
