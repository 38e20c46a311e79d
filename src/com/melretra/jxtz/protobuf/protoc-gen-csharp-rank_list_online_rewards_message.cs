/*
 * Declares the protobuf-net message contracts for online, card, monthly, activity and new-player
 * rewards requests and responses, plus the shared records they carry: account, company, hero,
 * pass, star box, item count and rank entries. Each class maps properties to protobuf field
 * numbers through ProtoMember attributes, and the serializer reads and writes instances by those
 * numbers, not by property names. Reward responses nest PropCount lists, so PropCount's layout is
 * shared by every message that returns items. Each class also keeps an IExtension slot through
 * IExtensible, which holds any fields the contract does not declare.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.melretra.jxtz.protobuf
{
    /// <summary>
    /// Response that carries only a repeated list of item counts. It has no status field, so an
    /// empty list is the only way to say that nothing was granted.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TakeOnlineRewardsResp")]
    public class TakeOnlineRewardsResp : IExtensible
    {
      /// <summary>
      /// Stays null until IExtensible.GetExtensionObject is called with createIfMissing true. Once
      /// created, it keeps field numbers read from the wire that this class does not declare, so
      /// they are written back out on re-serialisation rather than dropped.
      /// </summary>
      private IExtension extensionObject;
    
      /// <summary>
      /// The serializer creates instances through this parameterless constructor before it fills in
      /// fields, so removing it or making it non-public would stop deserialisation.
      /// </summary>
      public TakeOnlineRewardsResp() {}
      
      /// <summary>
      /// The list is created up front and has no setter, so it is never null. The deserializer
      /// appends decoded elements to this same instance, which means merging into an object that is
      /// already filled adds to the existing items instead of replacing them. An empty list puts no
      /// bytes on the wire.
      /// </summary>
      private readonly List<PropCount> _propCounts = new List<PropCount>();
      /// <summary>
      /// Each element is written as its own length-delimited field 1 with the key byte 0x0A, which
      /// is (1 &lt;&lt; 3) | 2. Changing the number 1 would break compatibility with any peer that
      /// uses the current layout.
      /// </summary>
      [ProtoMember(1, Name=@"propCounts", DataFormat = DataFormat.Default)]
      public List<PropCount> propCounts
      {
        get { return _propCounts; }
      }
      /// <summary>
      /// Explicit interface implementation that passes the field by ref to the library helper. The
      /// helper creates the extension object lazily, so plain reads with createIfMissing false
      /// leave the field null.
      /// </summary>
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Request with no declared fields. It serialises to zero bytes unless extension data is
    /// present, so the message type alone identifies the call.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetUserOnlineRewardsStatusReq")]
    public class GetUserOnlineRewardsStatusReq : IExtensible
    {
      private IExtension extensionObject;
    
      public GetUserOnlineRewardsStatusReq() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Response that returns reward states as a bare list of integers, with no ids paired to them.
    /// The meaning of each value comes from its position in the list.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetUserOnlineRewardsStatusResp")]
    public class GetUserOnlineRewardsStatusResp : IExtensible
    {
      private IExtension extensionObject;
    
      public GetUserOnlineRewardsStatusResp() {}
      
      /// <summary>
      /// Never null and filled by appending, like the other repeated fields in this file. Each
      /// decoded varint adds one entry in wire order.
      /// </summary>
      private readonly List<int> _rewardsStatus = new List<int>();
      /// <summary>
      /// TwosComplement is the plain varint encoding, and IsPacked is not set, so every element
      /// gets its own key byte 0x08. For example, [0, 1] encodes as 08 00 08 01. A negative value
      /// such as -1 takes ten bytes because it is sign-extended to 64 bits.
      /// </summary>
      [ProtoMember(1, Name=@"rewardsStatus", DataFormat = DataFormat.TwosComplement)]
      public List<int> rewardsStatus
      {
        get { return _rewardsStatus; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Request with one integer selector.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TakeCardRewardsReq")]
    public class TakeCardRewardsReq : IExtensible
    {
      private IExtension extensionObject;
    
      public TakeCardRewardsReq() {}
      
      private int _cardType;
      /// <summary>
      /// IsRequired true makes the serializer write cardType even when it is 0, so 0 goes out as
      /// the two bytes 08 00 instead of being omitted. A receiver can therefore tell an explicit 0
      /// apart from a missing field.
      /// </summary>
      [ProtoMember(1, IsRequired = true, Name=@"cardType", DataFormat = DataFormat.TwosComplement)]
      public int cardType
      {
        get { return _cardType; }
        set { _cardType = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Same shape as TakeOnlineRewardsResp: one repeated PropCount list as field 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TakeCardRewardsResp")]
    public class TakeCardRewardsResp : IExtensible
    {
      private IExtension extensionObject;
    
      public TakeCardRewardsResp() {}
      
      private readonly List<PropCount> _propCounts = new List<PropCount>();
      [ProtoMember(1, Name=@"propCounts", DataFormat = DataFormat.Default)]
      public List<PropCount> propCounts
      {
        get { return _propCounts; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Empty request. Its response below carries two fixed status integers.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetUserCardRewardsStatusReq")]
    public class GetUserCardRewardsStatusReq : IExtensible
    {
      private IExtension extensionObject;
    
      public GetUserCardRewardsStatusReq() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// The two statuses sit at fields 1 and 2 and are both required, so a serialised instance is
    /// never shorter than four bytes: two key bytes plus two varint value bytes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetUserCardRewardsStatusResp")]
    public class GetUserCardRewardsStatusResp : IExtensible
    {
      private IExtension extensionObject;
    
      public GetUserCardRewardsStatusResp() {}
      
      /// <summary>
      /// Keeps whatever integer the sender wrote, and nothing in this class limits its range. Left
      /// unset, it is 0 and is still written.
      /// </summary>
      private int _weekCardStatus;
      [ProtoMember(1, IsRequired = true, Name=@"weekCardStatus", DataFormat = DataFormat.TwosComplement)]
      public int weekCardStatus
      {
        get { return _weekCardStatus; }
        set { _weekCardStatus = value; }
      }
      private int _monthCardStatus;
      /// <summary>
      /// Key byte is 0x10, which is (2 &lt;&lt; 3) | 0. Swapping this number with weekCardStatus's
      /// would silently exchange the two values between peers.
      /// </summary>
      [ProtoMember(2, IsRequired = true, Name=@"monthCardStatus", DataFormat = DataFormat.TwosComplement)]
      public int monthCardStatus
      {
        get { return _monthCardStatus; }
        set { _monthCardStatus = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Empty request answered by GetUserActivityInfoResp.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetUserActivityInfoReq")]
    public class GetUserActivityInfoReq : IExtensible
    {
      private IExtension extensionObject;
    
      public GetUserActivityInfoReq() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Returns a repeated list of ActivityInfo records. Their layout comes from the ActivityInfo
    /// class, which this file does not declare.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetUserActivityInfoResp")]
    public class GetUserActivityInfoResp : IExtensible
    {
      private IExtension extensionObject;
    
      public GetUserActivityInfoResp() {}
      
      /// <summary>
      /// Appended to during deserialisation and never null. The order of entries is the order they
      /// were read from the wire.
      /// </summary>
      private readonly List<ActivityInfo> _activityInfos = new List<ActivityInfo>();
      [ProtoMember(1, Name=@"activityInfos", DataFormat = DataFormat.Default)]
      public List<ActivityInfo> activityInfos
      {
        get { return _activityInfos; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Identifies one entry by two required integers, activityId then itemId, as fields 1 and 2.
    /// Both are always written, even when zero.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TakeUserActivityRewardsReq")]
    public class TakeUserActivityRewardsReq : IExtensible
    {
      private IExtension extensionObject;
    
      public TakeUserActivityRewardsReq() {}
      
      private int _activityId;
      [ProtoMember(1, IsRequired = true, Name=@"activityId", DataFormat = DataFormat.TwosComplement)]
      public int activityId
      {
        get { return _activityId; }
        set { _activityId = value; }
      }
      /// <summary>
      /// Required, so itemId 0 is sent explicitly as 10 00 rather than left out.
      /// </summary>
      private int _itemId;
      [ProtoMember(2, IsRequired = true, Name=@"itemId", DataFormat = DataFormat.TwosComplement)]
      public int itemId
      {
        get { return _itemId; }
        set { _itemId = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Returns granted items under the property name rewards, but the wire layout is the same as
    /// propCounts elsewhere: repeated PropCount at field 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TakeUserActivityRewardsResp")]
    public class TakeUserActivityRewardsResp : IExtensible
    {
      private IExtension extensionObject;
    
      public TakeUserActivityRewardsResp() {}
      
      /// <summary>
      /// Readonly and filled by appending. Reusing one instance for two responses would concatenate
      /// both reward lists.
      /// </summary>
      private readonly List<PropCount> _rewards = new List<PropCount>();
      [ProtoMember(1, Name=@"rewards", DataFormat = DataFormat.Default)]
      public List<PropCount> rewards
      {
        get { return _rewards; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Carries the same two required fields, with the same numbers, as TakeUserActivityRewardsReq.
    /// Bytes written by one class therefore decode into the other.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SaveActivityDiamondBankReq")]
    public class SaveActivityDiamondBankReq : IExtensible
    {
      private IExtension extensionObject;
    
      public SaveActivityDiamondBankReq() {}
      
      private int _activityId;
      [ProtoMember(1, IsRequired = true, Name=@"activityId", DataFormat = DataFormat.TwosComplement)]
      public int activityId
      {
        get { return _activityId; }
        set { _activityId = value; }
      }
      private int _itemId;
      [ProtoMember(2, IsRequired = true, Name=@"itemId", DataFormat = DataFormat.TwosComplement)]
      public int itemId
      {
        get { return _itemId; }
        set { _itemId = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Response with no declared fields. Getting it back is the only result it conveys.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SaveActivityDiamondBankResp")]
    public class SaveActivityDiamondBankResp : IExtensible
    {
      private IExtension extensionObject;
    
      public SaveActivityDiamondBankResp() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Empty request. Its response holds a single required flag.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetUserActivityInfoExistReq")]
    public class GetUserActivityInfoExistReq : IExtensible
    {
      private IExtension extensionObject;
    
      public GetUserActivityInfoExistReq() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Wraps one boolean answer.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetUserActivityInfoExistResp")]
    public class GetUserActivityInfoExistResp : IExtensible
    {
      private IExtension extensionObject;
    
      public GetUserActivityInfoExistResp() {}
      
      private bool _isExist;
      /// <summary>
      /// A bool with DataFormat.Default is a varint 0 or 1. Because it is required, false is still
      /// written as 08 00, so an absent flag and false are distinguishable on the wire.
      /// </summary>
      [ProtoMember(1, IsRequired = true, Name=@"isExist", DataFormat = DataFormat.Default)]
      public bool isExist
      {
        get { return _isExist; }
        set { _isExist = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Empty request answered by TakeMonthlyRewardsResp.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TakeMonthlyRewardsReq")]
    public class TakeMonthlyRewardsReq : IExtensible
    {
      private IExtension extensionObject;
    
      public TakeMonthlyRewardsReq() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Same layout as TakeUserActivityRewardsResp: repeated PropCount at field 1 named rewards.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TakeMonthlyRewardsResp")]
    public class TakeMonthlyRewardsResp : IExtensible
    {
      private IExtension extensionObject;
    
      public TakeMonthlyRewardsResp() {}
      
      private readonly List<PropCount> _rewards = new List<PropCount>();
      [ProtoMember(1, Name=@"rewards", DataFormat = DataFormat.Default)]
      public List<PropCount> rewards
      {
        get { return _rewards; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Empty request. Its response below is also empty.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CancelMonthlyReq")]
    public class CancelMonthlyReq : IExtensible
    {
      private IExtension extensionObject;
    
      public CancelMonthlyReq() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// No fields are declared, so only unknown fields kept in extensionObject could travel in it.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CancelMonthlyResp")]
    public class CancelMonthlyResp : IExtensible
    {
      private IExtension extensionObject;
    
      public CancelMonthlyResp() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Empty request.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetNewPlayerMillionRewardReq")]
    public class GetNewPlayerMillionRewardReq : IExtensible
    {
      private IExtension extensionObject;
    
      public GetNewPlayerMillionRewardReq() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Empty response, so any outcome must be read from the fact that it arrived.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GetNewPlayerMillionRewardResp")]
    public class GetNewPlayerMillionRewardResp : IExtensible
    {
      private IExtension extensionObject;
    
      public GetNewPlayerMillionRewardResp() {}
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Account record with required id, credential strings and registration time, plus two optional
    /// location strings.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AccountInfo")]
    public class AccountInfo : IExtensible
    {
      private IExtension extensionObject;
    
      public AccountInfo() {}
      
      /// <summary>
      /// Required int written as a varint. A userId of 300 takes two value bytes, AC 02, after the
      /// key byte 08.
      /// </summary>
      private int _userId;
      [ProtoMember(1, IsRequired = true, Name=@"userId", DataFormat = DataFormat.TwosComplement)]
      public int userId
      {
        get { return _userId; }
        set { _userId = value; }
      }
      /// <summary>
      /// Required string with no initializer, so it starts as null until it is set. Strings are
      /// written as length-prefixed UTF-8 under key 0x12.
      /// </summary>
      private string _pwd;
      [ProtoMember(2, IsRequired = true, Name=@"pwd", DataFormat = DataFormat.Default)]
      public string pwd
      {
        get { return _pwd; }
        set { _pwd = value; }
      }
      /// <summary>
      /// Also required and null until set. Its key byte is 0x1A, for field 3 length-delimited.
      /// </summary>
      private string _authToken;
      [ProtoMember(3, IsRequired = true, Name=@"authToken", DataFormat = DataFormat.Default)]
      public string authToken
      {
        get { return _authToken; }
        set { _authToken = value; }
      }
      private string _province = "";
      /// <summary>
      /// Optional with DefaultValue "". The serializer skips province whenever it equals "", and a
      /// missing field leaves the "" from the initializer, so "" and absent cannot be told apart.
      /// </summary>
      [ProtoMember(4, IsRequired = false, Name=@"province", DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
      public string province
      {
        get { return _province; }
        set { _province = value; }
      }
      private string _city = "";
      /// <summary>
      /// Same rule as province: an empty city is never written and reads back as "".
      /// </summary>
      [ProtoMember(5, IsRequired = false, Name=@"city", DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
      public string city
      {
        get { return _city; }
        set { _city = value; }
      }
      private long _registTime;
      /// <summary>
      /// A long written as a varint. Any negative value takes ten bytes, and large positive values
      /// take up to nine.
      /// </summary>
      [ProtoMember(6, IsRequired = true, Name=@"registTime", DataFormat = DataFormat.TwosComplement)]
      public long registTime
      {
        get { return _registTime; }
        set { _registTime = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Company profile record. All fields except changedCompName are required, so every one of them
    /// is written even when zero or empty.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UserCompany")]
    public class UserCompany : IExtensible
    {
      private IExtension extensionObject;
    
      public UserCompany() {}
      
      private int _userId;
      [ProtoMember(1, IsRequired = true, Name=@"userId", DataFormat = DataFormat.TwosComplement)]
      public int userId
      {
        get { return _userId; }
        set { _userId = value; }
      }
      private string _name;
      /// <summary>
      /// Required string that starts as null. Set it before serialising so a value is sent.
      /// </summary>
      [ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = DataFormat.Default)]
      public string name
      {
        get { return _name; }
        set { _name = value; }
      }
      private string _companyName;
      [ProtoMember(3, IsRequired = true, Name=@"companyName", DataFormat = DataFormat.Default)]
      public string companyName
      {
        get { return _companyName; }
        set { _companyName = value; }
      }
      private int _level;
      [ProtoMember(4, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
      public int level
      {
        get { return _level; }
        set { _level = value; }
      }
      private int _vipScore;
      [ProtoMember(5, IsRequired = true, Name=@"vipScore", DataFormat = DataFormat.TwosComplement)]
      public int vipScore
      {
        get { return _vipScore; }
        set { _vipScore = value; }
      }
      private int _famous;
      [ProtoMember(6, IsRequired = true, Name=@"famous", DataFormat = DataFormat.TwosComplement)]
      public int famous
      {
        get { return _famous; }
        set { _famous = value; }
      }
      private long _companyValue;
      /// <summary>
      /// companyValue is a long, unlike the other numeric fields here, so values above
      /// int.MaxValue, such as 3000000000, survive the round trip.
      /// </summary>
      [ProtoMember(7, IsRequired = true, Name=@"companyValue", DataFormat = DataFormat.TwosComplement)]
      public long companyValue
      {
        get { return _companyValue; }
        set { _companyValue = value; }
      }
      private int _unicomMonthlyLevel;
      /// <summary>
      /// Required int at field 8, key byte 0x40. It is written even when 0.
      /// </summary>
      [ProtoMember(8, IsRequired = true, Name=@"unicomMonthlyLevel", DataFormat = DataFormat.TwosComplement)]
      public int unicomMonthlyLevel
      {
        get { return _unicomMonthlyLevel; }
        set { _unicomMonthlyLevel = value; }
      }
      private bool _changedCompName = false;
      /// <summary>
      /// Optional with a default of false. A false value is omitted entirely, and only true is
      /// sent, as 48 01.
      /// </summary>
      [ProtoMember(9, IsRequired = false, Name=@"changedCompName", DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue(false)]
      public bool changedCompName
      {
        get { return _changedCompName; }
        set { _changedCompName = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Hero record of nine required ints at fields 1 to 9. All field numbers are below 16, so each
    /// key fits in one byte. An instance with every value at zero serialises to 18 bytes: nine keys
    /// plus nine zero bytes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UserHeroInfo")]
    public class UserHeroInfo : IExtensible
    {
      private IExtension extensionObject;
    
      public UserHeroInfo() {}
      
      private int _heroId;
      /// <summary>
      /// Required and always written. A heroId of 0 is sent explicitly.
      /// </summary>
      [ProtoMember(1, IsRequired = true, Name=@"heroId", DataFormat = DataFormat.TwosComplement)]
      public int heroId
      {
        get { return _heroId; }
        set { _heroId = value; }
      }
      private int _level;
      [ProtoMember(2, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
      public int level
      {
        get { return _level; }
        set { _level = value; }
      }
      private int _talentLevel;
      [ProtoMember(3, IsRequired = true, Name=@"talentLevel", DataFormat = DataFormat.TwosComplement)]
      public int talentLevel
      {
        get { return _talentLevel; }
        set { _talentLevel = value; }
      }
      private int _magnetLevel;
      [ProtoMember(4, IsRequired = true, Name=@"magnetLevel", DataFormat = DataFormat.TwosComplement)]
      public int magnetLevel
      {
        get { return _magnetLevel; }
        set { _magnetLevel = value; }
      }
      private int _flyLevel;
      [ProtoMember(5, IsRequired = true, Name=@"flyLevel", DataFormat = DataFormat.TwosComplement)]
      public int flyLevel
      {
        get { return _flyLevel; }
        set { _flyLevel = value; }
      }
      private int _phyLevel;
      [ProtoMember(6, IsRequired = true, Name=@"phyLevel", DataFormat = DataFormat.TwosComplement)]
      public int phyLevel
      {
        get { return _phyLevel; }
        set { _phyLevel = value; }
      }
      private int _helmetLevel;
      [ProtoMember(7, IsRequired = true, Name=@"helmetLevel", DataFormat = DataFormat.TwosComplement)]
      public int helmetLevel
      {
        get { return _helmetLevel; }
        set { _helmetLevel = value; }
      }
      private int _doubleCoinLevel;
      [ProtoMember(8, IsRequired = true, Name=@"doubleCoinLevel", DataFormat = DataFormat.TwosComplement)]
      public int doubleCoinLevel
      {
        get { return _doubleCoinLevel; }
        set { _doubleCoinLevel = value; }
      }
      private int _rushLevel;
      /// <summary>
      /// Last field at number 9, key byte 0x48. A new field needs a number that is not already used
      /// here.
      /// </summary>
      [ProtoMember(9, IsRequired = true, Name=@"rushLevel", DataFormat = DataFormat.TwosComplement)]
      public int rushLevel
      {
        get { return _rushLevel; }
        set { _rushLevel = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Pairs a pass id with a star count. Both are required and always written.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UserPassInfo")]
    public class UserPassInfo : IExtensible
    {
      private IExtension extensionObject;
    
      public UserPassInfo() {}
      
      private int _passId;
      [ProtoMember(1, IsRequired = true, Name=@"passId", DataFormat = DataFormat.TwosComplement)]
      public int passId
      {
        get { return _passId; }
        set { _passId = value; }
      }
      private int _starCount;
      [ProtoMember(2, IsRequired = true, Name=@"starCount", DataFormat = DataFormat.TwosComplement)]
      public int starCount
      {
        get { return _starCount; }
        set { _starCount = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Star box record: id and star count as required ints, plus a repeated PropCount list.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PassStarBoxInfo")]
    public class PassStarBoxInfo : IExtensible
    {
      private IExtension extensionObject;
    
      public PassStarBoxInfo() {}
      
      private int _id;
      [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      private int _starCount;
      [ProtoMember(2, IsRequired = true, Name=@"starCount", DataFormat = DataFormat.TwosComplement)]
      public int starCount
      {
        get { return _starCount; }
        set { _starCount = value; }
      }
      private readonly List<PropCount> _rewards = new List<PropCount>();
      /// <summary>
      /// Field 3 length-delimited, key byte 0x1A. Each reward is a nested message, and the list
      /// fills by appending.
      /// </summary>
      [ProtoMember(3, Name=@"rewards", DataFormat = DataFormat.Default)]
      public List<PropCount> rewards
      {
        get { return _rewards; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Item count shared by every reward list in this file, so changing its fields or numbers
    /// changes how all of those messages decode.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PropCount")]
    public class PropCount : IExtensible
    {
      private IExtension extensionObject;
    
      public PropCount() {}
      
      private int _propId;
      [ProtoMember(1, IsRequired = true, Name=@"propId", DataFormat = DataFormat.TwosComplement)]
      public int propId
      {
        get { return _propId; }
        set { _propId = value; }
      }
      private int _count;
      /// <summary>
      /// Required, so a count of 0 is still sent as 10 00.
      /// </summary>
      [ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = DataFormat.TwosComplement)]
      public int count
      {
        get { return _count; }
        set { _count = value; }
      }
      private long _expireDate = default(long);
      /// <summary>
      /// Optional with a default of 0L. An expireDate of 0 is never written, and a message without
      /// field 3 reads back as 0, so 0 doubles as "not set".
      /// </summary>
      [ProtoMember(3, IsRequired = false, Name=@"expireDate", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(long))]
      public long expireDate
      {
        get { return _expireDate; }
        set { _expireDate = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Ranking entry with a user id, a company name and a required long score.
    /// </summary>
    [Serializable, ProtoContract(Name = @"RankItem")]
    public class RankItem : IExtensible
    {
      private IExtension extensionObject;
    
      public RankItem() {}
      
      private int _userId;
      [ProtoMember(1, IsRequired = true, Name=@"userId", DataFormat = DataFormat.TwosComplement)]
      public int userId
      {
        get { return _userId; }
        set { _userId = value; }
      }
      private string _companyName;
      [ProtoMember(2, IsRequired = true, Name=@"companyName", DataFormat = DataFormat.Default)]
      public string companyName
      {
        get { return _companyName; }
        set { _companyName = value; }
      }
      private long _rankValue;
      /// <summary>
      /// Required here, so a score of 0 is written as 18 00. Compare FullRankItem.rankValue, which
      /// omits 0.
      /// </summary>
      [ProtoMember(3, IsRequired = true, Name=@"rankValue", DataFormat = DataFormat.TwosComplement)]
      public long rankValue
      {
        get { return _rankValue; }
        set { _rankValue = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Ranking entry keyed by a location type and an optional location string, with a required
    /// position and an optional score.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FullRankItem")]
    public class FullRankItem : IExtensible
    {
      private IExtension extensionObject;
    
      public FullRankItem() {}
      
      private string _locationType;
      /// <summary>
      /// Required string that starts as null. Set it before serialising so field 1 is sent.
      /// </summary>
      [ProtoMember(1, IsRequired = true, Name=@"locationType", DataFormat = DataFormat.Default)]
      public string locationType
      {
        get { return _locationType; }
        set { _locationType = value; }
      }
      private string _location = "";
      /// <summary>
      /// Optional with default "". An empty location is skipped on write and reads back as "".
      /// </summary>
      [ProtoMember(2, IsRequired = false, Name=@"location", DataFormat = DataFormat.Default), System.ComponentModel.DefaultValue("")]
      public string location
      {
        get { return _location; }
        set { _location = value; }
      }
      private int _ranking;
      /// <summary>
      /// Required int, so a ranking of 0 still appears on the wire as 18 00.
      /// </summary>
      [ProtoMember(3, IsRequired = true, Name=@"ranking", DataFormat = DataFormat.TwosComplement)]
      public int ranking
      {
        get { return _ranking; }
        set { _ranking = value; }
      }
      private long _rankValue = default(long);
      /// <summary>
      /// Optional with default 0L. A score of 0 is omitted and reads back as 0. This differs from
      /// RankItem, where the same property name is required.
      /// </summary>
      [ProtoMember(4, IsRequired = false, Name=@"rankValue", DataFormat = DataFormat.TwosComplement), System.ComponentModel.DefaultValue(default(long))]
      public long rankValue
      {
        get { return _rankValue; }
        set { _rankValue = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
