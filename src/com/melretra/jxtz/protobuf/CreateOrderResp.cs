/*
 * Holds the reply to an order request: a required string and a required int plus five optional
 * strings. protobuf-net omits any optional string still equal to its "" default, so a reader that
 * receives none of fields 2, 3, 4, 6 or 7 gets empty strings rather than null.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"CreateOrderResp")]
  public class CreateOrderResp : IExtensible
  {
    /// <summary>
    /// No initializer, so it starts null, unlike the empty-string optionals below.
    /// </summary>
    private string _notifyId;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.Default)]
    public string notifyId
    {
      get { return _notifyId; }
      set { _notifyId = value; }
    }

    private string _extInfo = string.Empty;
    [ProtoMember(2, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string extInfo
    {
      get { return _extInfo; }
      set { _extInfo = value; }
    }

    private string _spPayPoint = string.Empty;
    [ProtoMember(3, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string spPayPoint
    {
      get { return _spPayPoint; }
      set { _spPayPoint = value; }
    }

    private string _skyPayPoint = string.Empty;
    [ProtoMember(4, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string skyPayPoint
    {
      get { return _skyPayPoint; }
      set { _skyPayPoint = value; }
    }

    /// <summary>
    /// Required, so zero is still written; a negative amount uses the ten-byte varint form.
    /// </summary>
    private int _fee;
    [ProtoMember(5, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int fee
    {
      get { return _fee; }
      set { _fee = value; }
    }

    private string _productName = string.Empty;
    [ProtoMember(6, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string productName
    {
      get { return _productName; }
      set { _productName = value; }
    }

    private string _productDesc = string.Empty;
    [ProtoMember(7, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string productDesc
    {
      get { return _productDesc; }
      set { _productDesc = value; }
    }

    /// <summary>
    /// Undeclared field numbers land here and survive a decode-and-reencode round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
