/*
 * Carries one diamond bank activity entry as a protobuf-net message with nine required fields
 * numbered 1 to 9, each exposed as a property over a private field. The ProtoMember numbers and
 * formats fix the wire layout, so renaming a property leaves the binary form unchanged, but
 * changing a number breaks compatibility with the peer that reads it.
 */
namespace com.melretra.jxtz.protobuf
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActivityDiamondBankDetail")]
	public class ActivityDiamondBankDetail : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The public parameterless constructor lets the serializer create an instance before it
		/// fills the fields.
		/// </summary>
		public ActivityDiamondBankDetail() {}
		
		private int _activityId;
		/// <summary>
		/// TwosComplement writes the int as a plain varint: 300 in field 1 becomes the key byte
		/// 0x08 followed by 0xAC 0x02, while any negative value takes ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"activityId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int activityId
		{
			get { return _activityId; }
			set { _activityId = value; }
		}
		private int _itemId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		private int _propType;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"propType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int propType
		{
			get { return _propType; }
			set { _propType = value; }
		}
		private long _rewardsTime;
		/// <summary>
		/// Encoded as a varint like the int fields, but it holds a 64-bit value.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"rewardsTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long rewardsTime
		{
			get { return _rewardsTime; }
			set { _rewardsTime = value; }
		}
		private int _triggerNum;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"triggerNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int triggerNum
		{
			get { return _triggerNum; }
			set { _triggerNum = value; }
		}
		private int _saveMoney;
		/// <summary>
		/// IsRequired makes protobuf-net write the field even when it holds its default, so a
		/// saveMoney of zero still appears on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"saveMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int saveMoney
		{
			get { return _saveMoney; }
			set { _saveMoney = value; }
		}
		private int _getMoney;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"getMoney", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int getMoney
		{
			get { return _getMoney; }
			set { _getMoney = value; }
		}
		private bool _isReach;
		/// <summary>
		/// A bool is written as a varint 0 or 1.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"isReach", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isReach
		{
			get { return _isReach; }
			set { _isReach = value; }
		}
		private int _storeDates;
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"storeDates", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int storeDates
		{
			get { return _storeDates; }
			set { _storeDates = value; }
		}
		/// <summary>
		/// Keeps wire fields that match no ProtoMember, so they survive a read-and-write round
		/// trip; GetExtensionObject creates it only when createIfMissing is true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
