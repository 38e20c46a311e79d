/*
 * Declares protobuf-net message contracts for mission, company mission, purchase count, push,
 * key/value and activity data exchanged as protocol buffers. Each class is a plain data holder:
 * protobuf-net reads and writes its properties by the field numbers in their ProtoMember
 * attributes, so those numbers, not the C# names, fix the wire format. Nested types link the
 * messages into trees: each status wraps an info message, mission info and activity detail
 * messages carry PropCount lists, and ActivityInfo holds one list per kind of activity detail.
 * Repeated fields are get-only lists that deserialization fills in place, and every class keeps
 * unrecognised fields in an extension object so they survive a read-then-write round trip.
 */
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
namespace com.melretra.jxtz.protobuf
{
	/// <summary>
	/// Pairs one CompanyMissionInfo with per-player state for it: a start time, a receive flag,
	/// hero ids and an optional award time. The contract Name is the message name protobuf-net
	/// uses, for example in generated schema, independent of the C# class name.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompanyMissionStatus")]
	public class CompanyMissionStatus : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Field 1 is a nested message, written as a length-delimited sub-message, so
		/// CompanyMissionInfo's own field numbers never clash with the numbers in this class.
		/// </summary>
		private com.melretra.jxtz.protobuf.CompanyMissionInfo _companyMissionInfo;
		/// <summary>
		/// Backs field 2; it is required, so it is written even when it is 0, while the optional
		/// takeAwardTime below is not.
		/// </summary>
		private long _startMissionTime;
		private bool _isReceive;
		/// <summary>
		/// Starts at default(long) so that it matches the DefaultValue attribute on takeAwardTime;
		/// protobuf-net compares the current value with that default to decide whether field 5 is
		/// written at all.
		/// </summary>
		private long _takeAwardTime = default(long);
		/// <summary>
		/// The list reference never changes: protobuf-net adds decoded ids into this instance, and
		/// callers change its contents through the heroIds getter rather than by assigning a new
		/// list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _heroIds = new global::System.Collections.Generic.List<int>();
	
		public CompanyMissionStatus() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"companyMissionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public com.melretra.jxtz.protobuf.CompanyMissionInfo companyMissionInfo
		{
			get { return _companyMissionInfo; }
			set { _companyMissionInfo = value; }
		}
		
		/// <summary>
		/// TwosComplement writes the long as a plain varint with no zigzag step, so 300 takes two
		/// bytes, while any negative value such as -1 takes ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"startMissionTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long startMissionTime
		{
			get { return _startMissionTime; }
			set { _startMissionTime = value; }
		}
		
		/// <summary>
		/// A bool travels as a varint of 0 or 1; because the field is required, false is still
		/// written as a tag byte followed by a 0 byte.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"isReceive", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isReceive
		{
			get { return _isReceive; }
			set { _isReceive = value; }
		}
		
		/// <summary>
		/// Field 4 is neither required nor packed, so each id is written as its own tag-plus-varint
		/// pair: three ids cost three tags. An empty list writes nothing, and a reader cannot tell
		/// it apart from an absent field.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name=@"heroIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> heroIds
		{
			// Get-only, so protobuf-net appends into the existing list; deserializing or merging
			// into an instance that already holds ids adds to them rather than replacing them.
			get { return _heroIds; }
		}
		
		/// <summary>
		/// Optional with DefaultValue 0: when takeAwardTime is 0, field 5 is left off the wire, and
		/// a message lacking field 5 reads back as 0. A stored 0 and a missing field therefore look
		/// the same after a round trip.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"takeAwardTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(long))]
		public long takeAwardTime
		{
			get { return _takeAwardTime; }
			set { _takeAwardTime = value; }
		}
		/// <summary>
		/// Holds fields that arrive with numbers this contract does not declare;
		/// Extensible.GetExtensionObject creates it only when asked to with createIfMissing, so it
		/// can stay null for messages with no unknown fields.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Implemented explicitly, so it is reachable only through an IExtensible reference;
		/// protobuf-net calls it while reading to store unknown fields and while writing to emit
		/// them again.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Wraps one MissionInfo together with the player's progress and a reward-taken flag. All three
	/// fields are required, so each one is written on every serialization, even when it is
	/// null-free but default, such as 0 or false.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionStatus")]
	public class MissionStatus : global::ProtoBuf.IExtensible
	{
		private com.melretra.jxtz.protobuf.MissionInfo _missionInfo;
		/// <summary>
		/// Carried as a TwosComplement varint like the other longs here; the class does not compare
		/// it against any value in missionInfo.
		/// </summary>
		private long _myProgress;
		private bool _isTakeRewards;
	
		public MissionStatus() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public com.melretra.jxtz.protobuf.MissionInfo missionInfo
		{
			get { return _missionInfo; }
			set { _missionInfo = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"myProgress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long myProgress
		{
			get { return _myProgress; }
			set { _myProgress = value; }
		}
		
		/// <summary>
		/// Required bool at field 3; a false value is still emitted, so readers always see an
		/// explicit flag on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"isTakeRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isTakeRewards
		{
			get { return _isTakeRewards; }
			set { _isTakeRewards = value; }
		}
		/// <summary>
		/// Same lazily created extension store as in the other classes, kept separate per instance
		/// so unknown fields stay with the message they came from.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Describes one mission: ids and type values, three text fields, two int values and a reward
	/// list. Fields 1 to 9 are all required scalars or strings, and rewards at field 10 is the only
	/// repeated field.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionInfo")]
	public class MissionInfo : global::ProtoBuf.IExtensible
	{
		private int _missionId;
		private int _effectType;
		private int _missionType;
		/// <summary>
		/// A plain int like missionId; nothing in this class checks it against missionId or against
		/// any other message.
		/// </summary>
		private int _preMission;
		/// <summary>
		/// The strings at fields 5 to 7 are written as UTF-8 length-delimited values: a
		/// two-character ASCII name costs one tag byte, one length byte and two data bytes.
		/// </summary>
		private string _name;
		private string _des;
		private string _dialog;
		private int _required;
		private int _aliveReward;
		/// <summary>
		/// Each PropCount is written as its own length-delimited sub-message under field 10, and
		/// list order is kept both when writing and when reading.
		/// </summary>
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> _rewards = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount>();
	
		public MissionInfo() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int missionId
		{
			get { return _missionId; }
			set { _missionId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"effectType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int effectType
		{
			get { return _effectType; }
			set { _effectType = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"missionType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int missionType
		{
			get { return _missionType; }
			set { _missionType = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"preMission", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int preMission
		{
			get { return _preMission; }
			set { _preMission = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"des", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string des
		{
			get { return _des; }
			set { _des = value; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"dialog", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string dialog
		{
			get { return _dialog; }
			set { _dialog = value; }
		}
		
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"required", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int required
		{
			get { return _required; }
			set { _required = value; }
		}
		
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"aliveReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int aliveReward
		{
			get { return _aliveReward; }
			set { _aliveReward = value; }
		}
		
		[global::ProtoBuf.ProtoMember(10, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> rewards
		{
			get { return _rewards; }
		}
		/// <summary>
		/// Extension store for fields with numbers above 10 or other numbers unknown to this
		/// contract, so they can be written back unchanged.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Describes one company mission: id, level and type, two strings, five minimum-value ints, a
	/// time cost, and two PropCount lists, cost at field 12 and rewards at field 13.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CompanyMissionInfo")]
	public class CompanyMissionInfo : global::ProtoBuf.IExtensible
	{
		private int _missionId;
		private int _level;
		private int _type;
		private string _name;
		private string _des;
		/// <summary>
		/// The five min fields at numbers 6 to 10 are plain varints. Since TwosComplement
		/// sign-extends to 64 bits, each negative threshold costs ten bytes, while a value such as
		/// 50 costs one.
		/// </summary>
		private int _minPopular;
		private int _minSong;
		private int _minActing;
		private int _minVariety;
		private int _minArtistNum;
		/// <summary>
		/// A required int at field 11 written as a plain varint; the class attaches no unit to it
		/// and does no range check.
		/// </summary>
		private int _timeCost;
		/// <summary>
		/// cost and rewards share the PropCount type, so only their field numbers, 12 and 13, keep
		/// them apart on the wire. Swapping those numbers would make older peers read each list as
		/// the other.
		/// </summary>
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> _cost = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount>();
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> _rewards = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount>();
	
		/// <summary>
		/// Parameterless constructor used by protobuf-net to create the instance before filling its
		/// fields; the two lists already exist at that point and are only appended to.
		/// </summary>
		public CompanyMissionInfo() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int missionId
		{
			get { return _missionId; }
			set { _missionId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"des", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string des
		{
			get { return _des; }
			set { _des = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"minPopular", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int minPopular
		{
			get { return _minPopular; }
			set { _minPopular = value; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"minSong", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int minSong
		{
			get { return _minSong; }
			set { _minSong = value; }
		}
		
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"minActing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int minActing
		{
			get { return _minActing; }
			set { _minActing = value; }
		}
		
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"minVariety", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int minVariety
		{
			get { return _minVariety; }
			set { _minVariety = value; }
		}
		
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"minArtistNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int minArtistNum
		{
			get { return _minArtistNum; }
			set { _minArtistNum = value; }
		}
		
		[global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"timeCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int timeCost
		{
			get { return _timeCost; }
			set { _timeCost = value; }
		}
		
		[global::ProtoBuf.ProtoMember(12, Name=@"cost", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> cost
		{
			get { return _cost; }
		}
		
		[global::ProtoBuf.ProtoMember(13, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> rewards
		{
			get { return _rewards; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Pairs a paypoint string with an int count; both fields are required, so a count of 0 is
	/// still written as a tag byte followed by a 0 byte.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PaypointBuyCount")]
	public class PaypointBuyCount : global::ProtoBuf.IExtensible
	{
		private string _paypoint;
		private int _count;
	
		public PaypointBuyCount() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"paypoint", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string paypoint
		{
			get { return _paypoint; }
			set { _paypoint = value; }
		}
		
		/// <summary>
		/// Plain varint: a count of 1 costs one byte after the tag, and any value up to 127 also
		/// fits in one byte.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries an int bdcType and a raw byte payload. The bytes pass through as a length-delimited
	/// field and are not parsed by this class; bdcType is stored independently of them.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PushBDCMsg")]
	public class PushBDCMsg : global::ProtoBuf.IExtensible
	{
		private int _bdcType;
		/// <summary>
		/// The setter keeps the caller's array reference as it is, so any change made to that array
		/// before serialization changes the bytes that get written.
		/// </summary>
		private byte[] _msgByte;
	
		public PushBDCMsg() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"bdcType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int bdcType
		{
			get { return _bdcType; }
			set { _bdcType = value; }
		}
		
		/// <summary>
		/// DataFormat.Default for byte[] means a length prefix followed by the raw bytes: a 5-byte
		/// payload costs one tag byte, one length byte and the 5 data bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"msgByte", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public byte[] msgByte
		{
			get { return _msgByte; }
			set { _msgByte = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// One string key and one string value, both required; a list of these entries in another
	/// message works as a key/value list on the wire, and duplicate keys are not rejected here.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KeyValueMapper")]
	public class KeyValueMapper : global::ProtoBuf.IExtensible
	{
		private string _key;
		private string _value;
	
		public KeyValueMapper() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string key
		{
			get { return _key; }
			set { _key = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string value
		{
			get { return _value; }
			// Inside this setter, value is the implicit setter parameter and not the property of
			// the same name, so the line stores the incoming string in _value.
			set { _value = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// An activity header with fields 1 to 7 (id, title, description, type, start and end times,
	/// priority) plus six repeated detail lists at fields 8 to 13, one for each detail class below.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActivityInfo")]
	public class ActivityInfo : global::ProtoBuf.IExtensible
	{
		private int _activityId;
		private string _activityTitle;
		private string _activityDesc;
		private int _activityType;
		/// <summary>
		/// startTime and endTime are required longs written as plain varints; nothing here checks
		/// that startTime comes before endTime.
		/// </summary>
		private long _startTime;
		private long _endTime;
		/// <summary>
		/// A required int at field 7; the class does not sort or compare activities by it.
		/// </summary>
		private int _priority;
		/// <summary>
		/// The six lists at fields 8 to 13 follow one pattern: readonly, created empty, appended to
		/// by protobuf-net on read, and written only when they hold entries. A single ActivityInfo
		/// may fill several of them at once.
		/// </summary>
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityHeroDetail> _activityHeroDetail = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityHeroDetail>();
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityPassDetail> _activityPassDetail = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityPassDetail>();
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityRechargeDetail> _activityRechargeDetail = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityRechargeDetail>();
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityBuyHeroDetail> _activityBuyHeroDetail = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityBuyHeroDetail>();
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityDrawDetail> _activityDrawDetail = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityDrawDetail>();
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityDiamondBankDetail> _activityDiamondBankDetail = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityDiamondBankDetail>();
	
		public ActivityInfo() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int activityId
		{
			get { return _activityId; }
			set { _activityId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"activityTitle", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string activityTitle
		{
			get { return _activityTitle; }
			set { _activityTitle = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"activityDesc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string activityDesc
		{
			get { return _activityDesc; }
			set { _activityDesc = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"activityType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int activityType
		{
			get { return _activityType; }
			set { _activityType = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long startTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long endTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"priority", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int priority
		{
			get { return _priority; }
			set { _priority = value; }
		}
		
		/// <summary>
		/// Each element is a full ActivityHeroDetail sub-message; the activityId inside each
		/// element is not checked against this header's activityId.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, Name=@"activityHeroDetail", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityHeroDetail> activityHeroDetail
		{
			get { return _activityHeroDetail; }
		}
		
		[global::ProtoBuf.ProtoMember(9, Name=@"activityPassDetail", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityPassDetail> activityPassDetail
		{
			get { return _activityPassDetail; }
		}
		
		[global::ProtoBuf.ProtoMember(10, Name=@"activityRechargeDetail", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityRechargeDetail> activityRechargeDetail
		{
			get { return _activityRechargeDetail; }
		}
		
		[global::ProtoBuf.ProtoMember(11, Name=@"activityBuyHeroDetail", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityBuyHeroDetail> activityBuyHeroDetail
		{
			get { return _activityBuyHeroDetail; }
		}
		
		[global::ProtoBuf.ProtoMember(12, Name=@"activityDrawDetail", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityDrawDetail> activityDrawDetail
		{
			get { return _activityDrawDetail; }
		}
		
		[global::ProtoBuf.ProtoMember(13, Name=@"activityDiamondBankDetail", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.ActivityDiamondBankDetail> activityDiamondBankDetail
		{
			get { return _activityDiamondBankDetail; }
		}
		/// <summary>
		/// Unknown fields, including any list added later under a new number, are kept here and
		/// written back when this instance is serialized again.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A detail entry for a hero-level activity: ids, a hero id, a level range, an expiry time, a
	/// reached flag and a reward list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActivityHeroDetail")]
	public class ActivityHeroDetail : global::ProtoBuf.IExtensible
	{
		private int _activityId;
		private int _itemId;
		private int _heroId;
		private int _levelStart;
		/// <summary>
		/// levelStart and levelEnd are independent required ints; the class enforces no order
		/// between them, so levelEnd below levelStart is stored as given.
		/// </summary>
		private int _levelEnd;
		/// <summary>
		/// Required long at field 7, written as a plain varint like the other time values in this
		/// namespace.
		/// </summary>
		private long _expiredTime;
		private bool _isReach;
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> _rewards = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount>();
	
		public ActivityHeroDetail() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int activityId
		{
			get { return _activityId; }
			set { _activityId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"levelStart", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int levelStart
		{
			get { return _levelStart; }
			set { _levelStart = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"levelEnd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int levelEnd
		{
			get { return _levelEnd; }
			set { _levelEnd = value; }
		}
		
		/// <summary>
		/// rewards is field 6 but is declared before expiredTime (field 7); protobuf-net writes
		/// members in field-number order, so moving declarations around does not change the bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> rewards
		{
			get { return _rewards; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"expiredTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long expiredTime
		{
			get { return _expiredTime; }
			set { _expiredTime = value; }
		}
		
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"isReach", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isReach
		{
			get { return _isReach; }
			set { _isReach = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same layout as ActivityHeroDetail with a passStart/passEnd range instead of a hero id and
	/// level range; here rewards is field 5, expiredTime 6 and isReach 7.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActivityPassDetail")]
	public class ActivityPassDetail : global::ProtoBuf.IExtensible
	{
		private int _activityId;
		private int _itemId;
		/// <summary>
		/// A required int range bound; like passEnd, it is stored without any check on order or
		/// sign.
		/// </summary>
		private int _passStart;
		private int _passEnd;
		private long _expiredTime;
		private bool _isReach;
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> _rewards = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount>();
	
		public ActivityPassDetail() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int activityId
		{
			get { return _activityId; }
			set { _activityId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"passStart", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int passStart
		{
			get { return _passStart; }
			set { _passStart = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"passEnd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int passEnd
		{
			get { return _passEnd; }
			set { _passEnd = value; }
		}
		
		/// <summary>
		/// Field 5 here, not 6 as in ActivityHeroDetail; the field numbers are set per class, so
		/// copying attributes between the detail types needs care with them.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> rewards
		{
			get { return _rewards; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"expiredTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long expiredTime
		{
			get { return _expiredTime; }
			set { _expiredTime = value; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"isReach", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isReach
		{
			get { return _isReach; }
			set { _isReach = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A recharge activity entry: ids, fee, send_fee, a reached flag, the user's fee and a reward
	/// list at field 5.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActivityRechargeDetail")]
	public class ActivityRechargeDetail : global::ProtoBuf.IExtensible
	{
		private int _activityId;
		private int _itemId;
		private int _fee;
		/// <summary>
		/// The underscore appears both in the property name and in the contract Name, so the schema
		/// field name and the C# name match exactly.
		/// </summary>
		private int _send_fee;
		private bool _isReach;
		/// <summary>
		/// userFee is field 7, after isReach at 6; all three fee values are separate required ints,
		/// and the class does not compare them.
		/// </summary>
		private int _userFee;
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> _rewards = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount>();
	
		public ActivityRechargeDetail() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int activityId
		{
			get { return _activityId; }
			set { _activityId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"fee", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int fee
		{
			get { return _fee; }
			set { _fee = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"send_fee", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int send_fee
		{
			get { return _send_fee; }
			set { _send_fee = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> rewards
		{
			get { return _rewards; }
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"isReach", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isReach
		{
			get { return _isReach; }
			set { _isReach = value; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"userFee", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int userFee
		{
			get { return _userFee; }
			set { _userFee = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A buy-hero activity entry: ids, a hero id, a reward list at field 4 and a required reached
	/// flag at field 5.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActivityBuyHeroDetail")]
	public class ActivityBuyHeroDetail : global::ProtoBuf.IExtensible
	{
		private int _activityId;
		private int _itemId;
		/// <summary>
		/// Required int at field 3; nothing in this class ties it to the heroIds carried by
		/// CompanyMissionStatus.
		/// </summary>
		private int _heroId;
		private bool _isReach;
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> _rewards = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount>();
	
		public ActivityBuyHeroDetail() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int activityId
		{
			get { return _activityId; }
			set { _activityId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"heroId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int heroId
		{
			get { return _heroId; }
			set { _heroId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> rewards
		{
			get { return _rewards; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"isReach", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isReach
		{
			get { return _isReach; }
			set { _isReach = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A draw activity entry: ids, a draw type, three draw counters, a reached flag and a reward
	/// list at field 6.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActivityDrawDetail")]
	public class ActivityDrawDetail : global::ProtoBuf.IExtensible
	{
		private int _activityId;
		private int _itemId;
		private int _drawType;
		/// <summary>
		/// triggerNum, drawNum and userDrawNum are independent required ints; the class keeps no
		/// relation between them, and isReach is stored as given rather than derived from them.
		/// </summary>
		private int _triggerNum;
		private int _drawNum;
		private bool _isReach;
		private int _userDrawNum;
		private readonly global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> _rewards = new global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount>();
	
		public ActivityDrawDetail() {}
		
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int activityId
		{
			get { return _activityId; }
			set { _activityId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"drawType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int drawType
		{
			get { return _drawType; }
			set { _drawType = value; }
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"triggerNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int triggerNum
		{
			get { return _triggerNum; }
			set { _triggerNum = value; }
		}
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"drawNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int drawNum
		{
			get { return _drawNum; }
			set { _drawNum = value; }
		}
		
		[global::ProtoBuf.ProtoMember(6, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<com.melretra.jxtz.protobuf.PropCount> rewards
		{
			get { return _rewards; }
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"isReach", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isReach
		{
			get { return _isReach; }
			set { _isReach = value; }
		}
		
		/// <summary>
		/// Field 8 comes last on the wire even though rewards (field 6) sits between the counters
		/// in declaration order, because protobuf-net writes by field number.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"userDrawNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int userDrawNum
		{
			get { return _userDrawNum; }
			set { _userDrawNum = value; }
		}
		/// <summary>
		/// The same extension hook as in every class here, so an ActivityDrawDetail nested inside
		/// ActivityInfo keeps its own unknown fields separately from those of its parent.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
