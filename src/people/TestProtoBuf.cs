/*
 * Declares protobuf-net contracts for a Person holding an optional Clothe. A MonoBehaviour, on
 * Start, fills a Person, round-trips it through the Serialize helper, and logs the byte count and
 * the copy's name and age. The ProtoMember numbers, not the property names, identify fields on the
 * wire, so they must stay stable for existing data.
 */
using UnityEngine;

namespace people
{
    [System.Serializable, ProtoBuf.ProtoContract(Name = @"Clothe")]
    public class Clothe : ProtoBuf.IExtensible
    {
        private int _price;
        /// <summary>
        /// TwosComplement writes a plain varint, so a price of 10 takes one byte while any negative
        /// price takes ten.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"price", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int price
        {
            get { return _price; }
            set { _price = value; }
        }
        private string _color;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"color", DataFormat = ProtoBuf.DataFormat.Default)]
        public string color
        {
            get { return _color; }
            set { _color = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }



    [System.Serializable, ProtoBuf.ProtoContract(Name = @"Person")]
    public class Person : ProtoBuf.IExtensible
    {
        private int _age;
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"age", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int age
        {
            get { return _age; }
            set { _age = value; }
        }
        private string _name;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"name", DataFormat = ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private float _height;
        /// <summary>
        /// FixedSize stores the float as four bytes whatever its value.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"height", DataFormat = ProtoBuf.DataFormat.FixedSize)]
        public float height
        {
            get { return _height; }
            set { _height = value; }
        }
        /// <summary>
        /// The list has no setter, so deserialization adds into this existing list, and an empty
        /// list writes nothing.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _friends = new System.Collections.Generic.List<string>();
        [ProtoBuf.ProtoMember(4, Name = @"friends", DataFormat = ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<string> friends
        {
            get { return _friends; }
        }

        private string _habit = string.Empty;
        /// <summary>
        /// With a DefaultValue of "", an empty habit is omitted on write, and a missing field reads
        /// back as empty.
        /// </summary>
        [global::System.ComponentModel.DefaultValue("")]
        [ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"habit", DataFormat = ProtoBuf.DataFormat.Default)]
        public string habit
        {
            get { return _habit; }
            set { _habit = value; }
        }
        private global::people.Clothe _clothe = null;
        [global::System.ComponentModel.DefaultValue(null)]
        [ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"clothe", DataFormat = ProtoBuf.DataFormat.Default)]
        public global::people.Clothe clothe
        {
            get { return _clothe; }
            set { _clothe = value; }
        }
        /// <summary>
        /// Keeps fields this contract does not know, so they survive a round trip.
        /// GetExtensionObject creates the store only when createIfMissing is true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}

public class TestProtoBuf : MonoBehaviour
{
    // Use this for initialization	
    void Start()
    {
        people.Person person = new people.Person();
        person.age = 10;
        person.name = "tester";
        person.height = 170;
        person.friends.Add("xiaoming");

        // As protobuf, this Person encodes to 25 bytes: age 2, name 8, height 5 and friends 10.
        // Habit and clothe are skipped.
        byte[] buffers = Serialize.serialize<people.Person>(person);
        Debug.Log("buffers " + buffers.Length);
        people.Person clone = Serialize.deserialize<people.Person>(buffers);
        Debug.Log(clone.name + " " + clone.age);
    }
}
