/*
 * Returns a repeated int list in field 1 without packing, so each entry gets its own tag; for
 * example the values 1, 2, 3 take two bytes each, six in all.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"GetTookVipRewardsLevelsResp")]
  public class GetTookVipRewardsLevelsResp : IExtensible
  {
    private readonly List<int> _vipLevels = new List<int>();
    [ProtoMember(1, DataFormat = DataFormat.TwosComplement)]
    public List<int> vipLevels
    {
      get { return _vipLevels; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
