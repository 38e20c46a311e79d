/*
 * Holds protobuf-net message contracts, mostly in request and reply pairs, that a caller fills,
 * serializes, and reads back after deserializing; no class here does more than store values.
 * Scalars sit in private fields behind getters and setters, while repeated members are get-only
 * lists created with the object, so decoding appends into them and callers add items instead of
 * assigning a new list. Several replies carry a PropCount list as their whole payload, and others
 * nest single messages such as FullRankItem or UserCompany. Every class implements IExtensible
 * through a private extensionObject field, so fields with numbers it does not declare survive a
 * read and are written back out. The wire contract is the ProtoMember number on each property; the
 * Name strings in the attributes only matter for schema output.
 */
namespace com.melretra.jxtz.protobuf {
  
  /// <summary>
  /// The ProtoContract Name is used by protobuf-net when describing the message as schema; protobuf
  /// never puts message or field names on the wire, so renaming the C# class or this Name leaves
  /// decoding untouched, while changing a ProtoMember number does not.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PassFinishResp")]
  public class PassFinishResp : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Stays null until protobuf-net meets a field number this class does not declare; it then
    /// holds those raw bytes so they are written back out when the object is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Readonly and created here, so the getter never returns null; protobuf-net fills field 1 by
    /// calling the getter and adding each decoded PropCount, which means deserializing into a
    /// reused instance appends to the items already there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PropCount> _propCounts = new global::System.Collections.Generic.List<PropCount>();
    /// <summary>
    /// Field 1 is length-delimited: each PropCount is its own entry, starting with tag byte 0x0A,
    /// that is (1 &lt;&lt; 3) | 2, then its byte length and body; an empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"propCounts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PropCount> propCounts {
      get { return _propCounts; }
    }
  
    /// <summary>
    /// Gives protobuf-net the store for unknown fields: with createIfMissing true it creates one in
    /// extensionObject on first need, with false it returns what is there, which is null when no
    /// unknown field has been read.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetAllUserPassReq")]
  public class GetAllUserPassReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// protobuf-net builds instances through a parameterless constructor by default; this explicit
    /// one behaves the same as the implicit one in classes that declare none.
    /// </summary>
    public GetAllUserPassReq() {}
    
    private int _cityId;
    /// <summary>
    /// Field 1 as a plain varint: cityId 5 encodes as 0x08, the tag (1 &lt;&lt; 3) | 0, then 0x05.
    /// TwosComplement means a negative value is sign-extended to 64 bits and costs ten bytes
    /// instead of being zigzag-encoded. IsRequired makes protobuf-net write the field even when it
    /// holds 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cityId {
      get { return _cityId; }
      set { _cityId = value; }
    }
    private bool _isHard;
    /// <summary>
    /// A bool is a varint of 0 or 1 under field 2, so true encodes as 0x10 0x01; because of
    /// IsRequired, false is also sent, as 0x10 0x00, instead of being omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"isHard", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool isHard {
      get { return _isHard; }
      set { _isHard = value; }
    }
    /// <summary>
    /// Declared after the scalars, unlike in the list-only messages; field order in the class has
    /// no effect, since protobuf-net writes members by ascending field number.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetAllUserPassResp")]
  public class GetAllUserPassResp : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Same get-only list pattern as propCounts: the instance lives as long as the object, so
    /// replacing the contents means Clear and then Add.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserPassInfo> _userPassList = new global::System.Collections.Generic.List<UserPassInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"userPassList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserPassInfo> userPassList {
      get { return _userPassList; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetPassStartBoxReq")]
  public class GetPassStartBoxReq : global::ProtoBuf.IExtensible {
    public GetPassStartBoxReq() {}
    
    private int _cityId;
    /// <summary>
    /// The only field of this request, encoded exactly like cityId in GetAllUserPassReq: 0x08
    /// followed by the varint value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cityId {
      get { return _cityId; }
      set { _cityId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetPassStartBoxResp")]
  public class GetPassStartBoxResp : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// A repeated int without IsPacked, so each id gets its own tag and varint: tookBoxIds [3, 7]
    /// serializes as 0x08 0x03 0x08 0x07, and an empty list produces zero bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _tookBoxIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(1, Name=@"tookBoxIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> tookBoxIds {
      get { return _tookBoxIds; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakePassStarBoxReq")]
  public class TakePassStarBoxReq : global::ProtoBuf.IExtensible {
    public TakePassStarBoxReq() {}
    
    private int _boxId;
    /// <summary>
    /// Required field 1; boxId 0 is still written, as 0x08 0x00, because IsRequired stops
    /// protobuf-net from skipping default values.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"boxId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int boxId {
      get { return _boxId; }
      set { _boxId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakePassStarBoxResp")]
  public class TakePassStarBoxResp : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    private readonly global::System.Collections.Generic.List<PropCount> _propCounts = new global::System.Collections.Generic.List<PropCount>();
    [global::ProtoBuf.ProtoMember(1, Name=@"propCounts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PropCount> propCounts {
      get { return _propCounts; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InfinityPassFinishReq")]
  public class InfinityPassFinishReq : global::ProtoBuf.IExtensible {
    public InfinityPassFinishReq() {}
    
    private int _score;
    /// <summary>
    /// Field 1, written first; with completeTime next, a serialized message begins 0x08 with the
    /// score varint and then 0x10 with the time varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int score {
      get { return _score; }
      set { _score = value; }
    }
    private long _completeTime;
    /// <summary>
    /// A 64-bit varint under field 2: any value from 0 up to 2^35 - 1 fits in five bytes after the
    /// tag, while a negative value takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"completeTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long completeTime {
      get { return _completeTime; }
      set { _completeTime = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Field 3, each PropCount entry tagged 0x1A, that is (3 &lt;&lt; 3) | 2; it is written after
    /// both required scalars because protobuf-net emits fields in ascending number order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PropCount> _costPropCounts = new global::System.Collections.Generic.List<PropCount>();
    [global::ProtoBuf.ProtoMember(3, Name=@"costPropCounts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PropCount> costPropCounts {
      get { return _costPropCounts; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InfinityPassFinishResp")]
  public class InfinityPassFinishResp : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The payload of this reply is only this list; a freshly decoded instance with no entries from
    /// the peer leaves it empty rather than null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PropCount> _propCounts = new global::System.Collections.Generic.List<PropCount>();
    [global::ProtoBuf.ProtoMember(1, Name=@"propCounts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PropCount> propCounts {
      get { return _propCounts; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetInfinityScoreReq")]
  public class GetInfinityScoreReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Declares no fields, so a fresh instance serializes to zero bytes; only unknown fields kept
    /// from an earlier read would be written.
    /// </summary>
    public GetInfinityScoreReq() {}
    
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetInfinityScoreResp")]
  public class GetInfinityScoreResp : global::ProtoBuf.IExtensible {
    /// <summary>
    /// All four members below are IsRequired scalars, so an instance with empty extension data
    /// always serializes to at least eight bytes: one tag byte and at least one value byte for each
    /// of fields 1 to 4.
    /// </summary>
    public GetInfinityScoreResp() {}
    
    private int _score;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int score {
      get { return _score; }
      set { _score = value; }
    }
    private int _scoreToday;
    /// <summary>
    /// Field 2, tag byte 0x10; a value of 0 is still sent because of IsRequired.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"scoreToday", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int scoreToday {
      get { return _scoreToday; }
      set { _scoreToday = value; }
    }
    private int _scoreYesterday;
    /// <summary>
    /// Field 3, tag byte 0x18, that is (3 &lt;&lt; 3) | 0; encoded the same way as score and
    /// scoreToday.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"scoreYesterday", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int scoreYesterday {
      get { return _scoreYesterday; }
      set { _scoreYesterday = value; }
    }
    private bool _isTakeYesterdayRewards;
    /// <summary>
    /// Field 4, tag byte 0x20; true is 0x20 0x01 and false 0x20 0x00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"isTakeYesterdayRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool isTakeYesterdayRewards {
      get { return _isTakeYesterdayRewards; }
      set { _isTakeYesterdayRewards = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakeYesterdayInfinityScoreRewardsReq")]
  public class TakeYesterdayInfinityScoreRewardsReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// An empty body like GetInfinityScoreReq: nothing is serialized beyond any kept unknown
    /// fields.
    /// </summary>
    public TakeYesterdayInfinityScoreRewardsReq() {}
    
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakeYesterdayInfinityScoreRewardsResp")]
  public class TakeYesterdayInfinityScoreRewardsResp : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Field 1 list of PropCount entries, filled by appending on decode like the other propCounts
    /// lists in this file.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PropCount> _propCounts = new global::System.Collections.Generic.List<PropCount>();
    [global::ProtoBuf.ProtoMember(1, Name=@"propCounts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PropCount> propCounts {
      get { return _propCounts; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetRankListReq")]
  public class GetRankListReq : global::ProtoBuf.IExtensible {
    public GetRankListReq() {}
    
    private string _rankType;
    /// <summary>
    /// Strings travel as length-delimited UTF-8: rankType "ab" becomes 0x0A 0x02 0x61 0x62, where
    /// 0x02 is the byte count, not the character count, so non-ASCII text yields a larger length.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rankType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string rankType {
      get { return _rankType; }
      set { _rankType = value; }
    }
    private string _locationType;
    /// <summary>
    /// Field 2, tag byte 0x12; written after rankType and before location regardless of the order
    /// of assignment.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"locationType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string locationType {
      get { return _locationType; }
      set { _locationType = value; }
    }
    private string _location;
    /// <summary>
    /// Field 3, tag byte 0x1A, the last of the three string fields of this request.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"location", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string location {
      get { return _location; }
      set { _location = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetRankListResp")]
  public class GetRankListResp : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// rankItems uses field 2 and the class declares no field 1, so field-1 data from a peer is
    /// kept in extensionObject rather than dropped; each RankItem entry is tagged 0x12, that is (2
    /// &lt;&lt; 3) | 2.
    /// </summary>
    private readonly global::System.Collections.Generic.List<RankItem> _rankItems = new global::System.Collections.Generic.List<RankItem>();
    [global::ProtoBuf.ProtoMember(2, Name=@"rankItems", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<RankItem> rankItems {
      get { return _rankItems; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetUserBestRankReq")]
  public class GetUserBestRankReq : global::ProtoBuf.IExtensible {
    public GetUserBestRankReq() {}
    
    private string _rankType;
    /// <summary>
    /// Same field 1 string layout as rankType in GetRankListReq.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rankType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string rankType {
      get { return _rankType; }
      set { _rankType = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetUserBestRankResp")]
  public class GetUserBestRankResp : global::ProtoBuf.IExtensible {
    public GetUserBestRankResp() {}
    
    private FullRankItem _yesterdayRank;
    /// <summary>
    /// A nested FullRankItem under field 1, written as tag 0x0A, a length, then the nested bytes;
    /// the property is null on a new instance until it is assigned or decoded.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"yesterdayRank", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public FullRankItem yesterdayRank {
      get { return _yesterdayRank; }
      set { _yesterdayRank = value; }
    }
    private bool _isTakeRewards;
    /// <summary>
    /// Field 2 sits between the two nested rank messages; on the wire the order is yesterdayRank,
    /// isTakeRewards, todayRank by field number.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"isTakeRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool isTakeRewards {
      get { return _isTakeRewards; }
      set { _isTakeRewards = value; }
    }
    private FullRankItem _todayRank;
    /// <summary>
    /// Field 3, tag byte 0x1A, the same nested type as yesterdayRank.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"todayRank", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public FullRankItem todayRank {
      get { return _todayRank; }
      set { _todayRank = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakeRankRewardsReq")]
  public class TakeRankRewardsReq : global::ProtoBuf.IExtensible {
    public TakeRankRewardsReq() {}
    
    private string _rankType;
    /// <summary>
    /// Field 1 string, encoded like rankType in the other rank requests.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rankType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string rankType {
      get { return _rankType; }
      set { _rankType = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakeRankRewardsResp")]
  public class TakeRankRewardsResp : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Get-only PropCount list under field 1, same behaviour as in PassFinishResp.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PropCount> _propCounts = new global::System.Collections.Generic.List<PropCount>();
    [global::ProtoBuf.ProtoMember(1, Name=@"propCounts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PropCount> propCounts {
      get { return _propCounts; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerCompanyUpLevelReq")]
  public class PlayerCompanyUpLevelReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// No declared fields; the request and the reply below both serialize to nothing but kept
    /// unknown fields.
    /// </summary>
    public PlayerCompanyUpLevelReq() {}
    
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerCompanyUpLevelResp")]
  public class PlayerCompanyUpLevelResp : global::ProtoBuf.IExtensible {
    public PlayerCompanyUpLevelResp() {}
    
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetMyCompanyInfoReq")]
  public class GetMyCompanyInfoReq : global::ProtoBuf.IExtensible {
    public GetMyCompanyInfoReq() {}
    
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetMyCompanyInfoResp")]
  public class GetMyCompanyInfoResp : global::ProtoBuf.IExtensible {
    public GetMyCompanyInfoResp() {}
    
    private UserCompany _userCompany;
    /// <summary>
    /// A nested UserCompany under field 1, length-delimited with tag 0x0A; it starts null until set
    /// or decoded.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"userCompany", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public UserCompany userCompany {
      get { return _userCompany; }
      set { _userCompany = value; }
    }
    private long _lastTime;
    /// <summary>
    /// A long varint under field 2, tag 0x10; the same ten-byte cost for negative values applies as
    /// for completeTime.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"lastTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long lastTime {
      get { return _lastTime; }
      set { _lastTime = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakePlayerHourlyInomeReq")]
  public class TakePlayerHourlyInomeReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// No declared fields, so its serialized form is empty apart from any kept unknown fields.
    /// </summary>
    public TakePlayerHourlyInomeReq() {}
    
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TakePlayerHourlyInomeResp")]
  public class TakePlayerHourlyInomeResp : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The reply's only content is this PropCount list under field 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PropCount> _propCounts = new global::System.Collections.Generic.List<PropCount>();
    [global::ProtoBuf.ProtoMember(1, Name=@"propCounts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PropCount> propCounts {
      get { return _propCounts; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetMyCompanyMissionReq")]
  public class GetMyCompanyMissionReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// No declared fields, so its serialized form is empty apart from any kept unknown fields.
    /// </summary>
    public GetMyCompanyMissionReq() {}
    
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetMyCompanyMissionResp")]
  public class GetMyCompanyMissionResp : global::ProtoBuf.IExtensible {
    public GetMyCompanyMissionResp() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Field 1 list of CompanyMissionStatus entries, each tagged 0x0A with its own length; it is
    /// appended to during decoding like the other lists here.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CompanyMissionStatus> _companyMissionStatus = new global::System.Collections.Generic.List<CompanyMissionStatus>();
    [global::ProtoBuf.ProtoMember(1, Name=@"companyMissionStatus", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CompanyMissionStatus> companyMissionStatus {
      get { return _companyMissionStatus; }
    }
  
    private long _nextRefreshTime;
    /// <summary>
    /// Declared after the list but numbered 2, so it is written after every mission entry;
    /// IsRequired keeps a 0 value on the wire as 0x10 0x00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"nextRefreshTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long nextRefreshTime {
      get { return _nextRefreshTime; }
      set { _nextRefreshTime = value; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RefreshUserCompanyMissionReq")]
  public class RefreshUserCompanyMissionReq : global::ProtoBuf.IExtensible {
    public RefreshUserCompanyMissionReq() {}
    
    private int _propId;
    /// <summary>
    /// Required field 1; propId 3 encodes as 0x08 0x03.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"propId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int propId {
      get { return _propId; }
      set { _propId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RefreshUserCompanyMissionResp")]
  public class RefreshUserCompanyMissionResp : global::ProtoBuf.IExtensible {
    /// <summary>
    /// No declared fields; serializes to nothing beyond kept unknown fields.
    /// </summary>
    public RefreshUserCompanyMissionResp() {}
    
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StartCompanyMissionReq")]
  public class StartCompanyMissionReq : global::ProtoBuf.IExtensible {
    public StartCompanyMissionReq() {}
    
    private int _missionId;
    /// <summary>
    /// Required field 1, written before every heroIds entry.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int missionId {
      get { return _missionId; }
      set { _missionId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Field 2, unpacked, one tag per id: missionId 2 with heroIds [4, 9] serializes as 0x08 0x02
    /// 0x10 0x04 0x10 0x09.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _heroIds = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(2, Name=@"heroIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> heroIds {
      get { return _heroIds; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StartCompanyMissionResp")]
  public class StartCompanyMissionResp : global::ProtoBuf.IExtensible {
    public StartCompanyMissionResp() {}
    
    /// <summary>
    /// No declared fields; serializes to nothing beyond kept unknown fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetUserHeroDetailReq")]
  public class GetUserHeroDetailReq : global::ProtoBuf.IExtensible {
    public GetUserHeroDetailReq() {}
    
    /// <summary>
    /// No declared fields; the reply below carries the data.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetUserHeroDetailResp")]
  public class GetUserHeroDetailResp : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// The property has the same name as its element type, which C# allows; it is field 1 and each
    /// entry is a length-delimited UserHeroInfo tagged 0x0A.
    /// </summary>
    private readonly global::System.Collections.Generic.List<UserHeroInfo> _UserHeroInfo = new global::System.Collections.Generic.List<UserHeroInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"UserHeroInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<UserHeroInfo> UserHeroInfo {
      get { return _UserHeroInfo; }
    }
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserHeroLevelUpReq")]
  public class UserHeroLevelUpReq : global::ProtoBuf.IExtensible {
    public UserHeroLevelUpReq() {}
    
    private int _heroId;
    /// <summary>
    /// Required field 1; heroId 12 encodes as 0x08 0x0C.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int heroId {
      get { return _heroId; }
      set { _heroId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserHeroLevelUpResp")]
  public class UserHeroLevelUpResp : global::ProtoBuf.IExtensible {
    public UserHeroLevelUpResp() {}
    
    /// <summary>
    /// No declared fields; serializes to nothing beyond kept unknown fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserHeroSkillLevelUpReq")]
  public class UserHeroSkillLevelUpReq : global::ProtoBuf.IExtensible {
    public UserHeroSkillLevelUpReq() {}
    
    private int _heroId;
    /// <summary>
    /// Field 1 of two required ints: heroId 12 with propId 3 serializes as 0x08 0x0C 0x10 0x03.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int heroId {
      get { return _heroId; }
      set { _heroId = value; }
    }
    private int _propId;
    /// <summary>
    /// Field 2, tag byte 0x10, written after heroId by field number order.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"propId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int propId {
      get { return _propId; }
      set { _propId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserHeroSkillLevelUpResp")]
  public class UserHeroSkillLevelUpResp : global::ProtoBuf.IExtensible {
    public UserHeroSkillLevelUpResp() {}
    
    /// <summary>
    /// No declared fields; serializes to nothing beyond kept unknown fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetTookVipRewardsLevelsReq")]
  public class GetTookVipRewardsLevelsReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// No declared fields, so a fresh instance serializes to zero bytes, as with the other empty
    /// requests in this file.
    /// </summary>
    public GetTookVipRewardsLevelsReq() {}
    
    private global::ProtoBuf.IExtension extensionObject;
  
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
}
