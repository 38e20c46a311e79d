/*
 * Registration request with one required int, type, as field 1 and eight optional strings as
 * fields 2 to 9. Each string starts as "" and is left off the wire while it stays empty, so a
 * sender fills only what it knows. Province is field 4 and city field 5 here, the reverse of
 * ChangeLocationReq.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Registration of a new account; the strings are optional, since some are unknown off Android.
  /// </summary>
  [Serializable, ProtoContract(Name=@"RegistReq")]
  public class RegistReq : IExtensible
  {
    private int _type;
    /// <summary>
    /// The only required field: written even when 0, as a 32-bit varint.
    /// </summary>
    [ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }

    private string _imei = "";
    /// <summary>
    /// Optional with default "": an empty imei writes nothing, and decoding a message without field
    /// 2 leaves "" rather than null.
    /// </summary>
    [ProtoMember(2, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string imei
    {
      get { return _imei; }
      set { _imei = value; }
    }

    private string _imsi = "";
    [ProtoMember(3, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string imsi
    {
      get { return _imsi; }
      set { _imsi = value; }
    }

    private string _province = "";
    /// <summary>
    /// Numbered before city; keep these numbers as they are, since they, not the names, identify
    /// the fields on the wire.
    /// </summary>
    [ProtoMember(4, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string province
    {
      get { return _province; }
      set { _province = value; }
    }

    private string _city = "";
    [ProtoMember(5, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string city
    {
      get { return _city; }
      set { _city = value; }
    }

    private string _thirdId = "";
    [ProtoMember(6, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string thirdId
    {
      get { return _thirdId; }
      set { _thirdId = value; }
    }

    private string _nickName = "";
    [ProtoMember(7, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string nickName
    {
      get { return _nickName; }
      set { _nickName = value; }
    }

    private string _channelId = "";
    [ProtoMember(8, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string channelId
    {
      get { return _channelId; }
      set { _channelId = value; }
    }

    private string _deviceId = "";
    /// <summary>
    /// Highest field number in the message; a new field needs a number not yet used here.
    /// </summary>
    [ProtoMember(9, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string deviceId
    {
      get { return _deviceId; }
      set { _deviceId = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
