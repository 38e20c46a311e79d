/*
 * Reply with one repeated field of PropCount messages, laid out like BuyShopItemResp and
 * TakeSignDayCountRewardResp.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Props granted for a daily sign-in.
  /// </summary>
  [Serializable, ProtoContract(Name=@"TakeSignDailyRewardResp")]
  public class TakeSignDailyRewardResp : IExtensible
  {
    /// <summary>
    /// Decoding appends to this readonly list; a reply without field 1 leaves it empty.
    /// </summary>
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
