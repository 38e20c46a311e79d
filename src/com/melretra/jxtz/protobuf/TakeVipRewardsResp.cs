/*
 * Returns a repeated PropCount list in field 1; because the list is readonly and pre-created,
 * protobuf-net appends decoded entries and an empty message leaves it empty.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"TakeVipRewardsResp")]
  public class TakeVipRewardsResp : IExtensible
  {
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
