/*
 * Returns a repeated PropCount list in field 1 and a required int in field 2. The list is readonly
 * and filled in place on decode, while the int is written on every serialize, zero included, even
 * when the list is empty.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"TakeCompanyMissionRewardsResp")]
  public class TakeCompanyMissionRewardsResp : IExtensible
  {
    private readonly List<PropCount> _propCounts = new List<PropCount>();
    [ProtoMember(1, DataFormat = DataFormat.Default)]
    public List<PropCount> propCounts
    {
      get { return _propCounts; }
    }

    private int _rate;
    [ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int rate
    {
      get { return _rate; }
      set { _rate = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
