/*
 * Reply listing granted props as PropCount messages under field 1; the list is named rewards here,
 * not propCounts as in the other reward replies.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Props granted for a mission.
  /// </summary>
  [Serializable, ProtoContract(Name=@"TakeMissionRewardsResp")]
  public class TakeMissionRewardsResp : IExtensible
  {
    /// <summary>
    /// Readonly, so decoding appends to it and it is never null.
    /// </summary>
    private readonly List<PropCount> _rewards = new List<PropCount>();
    [ProtoMember(1, DataFormat = DataFormat.Default)]
    public List<PropCount> rewards
    {
      get { return _rewards; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
