/*
 * Request carrying just the id of the shop item to buy, as field 1.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Buys one shop item priced in gold or diamonds.
  /// </summary>
  [Serializable, ProtoContract(Name=@"BuyShopItemReq")]
  public class BuyShopItemReq : IExtensible
  {
    private int _itemId;
    /// <summary>
    /// IsRequired makes the serializer write field 1 even when itemId is 0, as a plain 32-bit
    /// varint.
    /// </summary>
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int itemId
    {
      get { return _itemId; }
      set { _itemId = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
