/*
 * Request with two optional strings, city as field 1 and province as field 2; RegistReq numbers
 * the same two strings the other way round.
 */
using System;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
  /// <summary>
  /// Sets the player's city and province; optional strings, as the location may be unknown.
  /// </summary>
  [Serializable, ProtoContract(Name=@"ChangeLocationReq")]
  public class ChangeLocationReq : IExtensible
  {
    private string _city = "";
    /// <summary>
    /// Since the default is "" and the field is optional, an empty city is left off the wire, and a
    /// decoded message without field 1 keeps "" from the initializer.
    /// </summary>
    [ProtoMember(1, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string city
    {
      get { return _city; }
      set { _city = value; }
    }

    private string _province = "";
    [ProtoMember(2, IsRequired = false, DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
    public string province
    {
      get { return _province; }
      set { _province = value; }
    }

    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
