/*
 * Reply whose single repeated field lists the granted props as nested PropCount messages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Props granted for a shop purchase.
  /// </summary>
  [Serializable, ProtoContract(Name=@"BuyShopItemResp")]
  public class BuyShopItemResp : IExtensible
  {
    /// <summary>
    /// Get-only and created up front, so decoding fills this list; a reply without field 1 leaves
    /// it empty, never null.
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
