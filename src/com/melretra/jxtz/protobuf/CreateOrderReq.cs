/*
 * Holds an order request as a protobuf-net contract with two required members, an int and a
 * string, and seven optional ones. Required members are written even when they hold their default.
 * Each optional string starts empty, and while it equals its declared "" default it is left off
 * the wire.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  [Serializable, ProtoContract(Name=@"CreateOrderReq")]
  public class CreateOrderReq : IExtensible
  {
    /// <summary>
    /// Encoded as a varint, so 5 takes one byte while a negative value such as -1 takes ten.
    /// </summary>
    private int _itemId;
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int itemId
    {
      get { return _itemId; }
      set { _itemId = value; }
    }

    private string _appVersion = string.Empty;
    [ProtoMember(2, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string appVersion
    {
      get { return _appVersion; }
      set { _appVersion = value; }
    }

    private string _channelId = string.Empty;
    [ProtoMember(3, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string channelId
    {
      get { return _channelId; }
      set { _channelId = value; }
    }

    /// <summary>
    /// Required, and unlike the optional strings it has no initializer, so it starts null.
    /// </summary>
    private string _payPlat;
    [ProtoMember(4, IsRequired = true, DataFormat = DataFormat.Default)]
    public string payPlat
    {
      get { return _payPlat; }
      set { _payPlat = value; }
    }

    private string _imei = string.Empty;
    [ProtoMember(5, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string imei
    {
      get { return _imei; }
      set { _imei = value; }
    }

    private string _imsi = string.Empty;
    [ProtoMember(6, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string imsi
    {
      get { return _imsi; }
      set { _imsi = value; }
    }

    private string _macAddr = string.Empty;
    [ProtoMember(7, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string macAddr
    {
      get { return _macAddr; }
      set { _macAddr = value; }
    }

    private string _platExtInfo = string.Empty;
    [ProtoMember(8, IsRequired = false, DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string platExtInfo
    {
      get { return _platExtInfo; }
      set { _platExtInfo = value; }
    }

    /// <summary>
    /// Readonly and getter-only, so protobuf-net appends decoded entries into this list; a message
    /// without field 9 leaves it empty, not null.
    /// </summary>
    private readonly List<KeyValueMapper> _clientExtInfo = new List<KeyValueMapper>();
    [ProtoMember(9, DataFormat = DataFormat.Default)]
    public List<KeyValueMapper> clientExtInfo
    {
      get { return _clientExtInfo; }
    }

    /// <summary>
    /// Keeps incoming fields with undeclared numbers, created only when createIfMissing is true, so
    /// they are written back on reserialization.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
