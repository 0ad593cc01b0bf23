/*
 * Round-trips a small Item through the XML helpers in five ways. These are a folder path built
 * from parts, a FileInfo, raw string values, the data contract serializer, and XML strings with
 * and without a namespace. Each test instance writes under its own random temp folder.
 */
namespace Dorbevio.API.Utilities.Utility.Tests
{
    using System;
    using System.IO;
    using Dorbevio.API.Utilities.Utility.Serializer;
    using Xunit;

    /// <summary>
    /// Public, with public read/write properties and an implicit parameterless constructor, as
    /// XmlSerializer requires.
    /// </summary>
    public class Item
    {
        public string Name { get; set; }

        public int Count { get; set; }
    }

    public class SerializerTests
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        private readonly Item item = new Item { Name = "a", Count = 2 };

        [Fact]
        public void SerializeToFolderAndBack()
        {
            object result;
            string fullPath;
            // The same folder, subfolder, file name and "_1" part are passed to the deserializer,
            // so both sides resolve the same full path, which the assertions compare.
            var path = GenericObjXmlSerializer.GenericSerializer(this.item, this.folder, "sub", "item.xml", "_1");

            Assert.True(GenericObjXmlDeserializer.GenericDeserialize(out result, out fullPath, typeof(Item), this.folder, "sub", "item.xml", "_1"));
            Assert.Equal(path, fullPath);
            Assert.Equal(2, ((Item)result).Count);

            // A file name that was never written makes the call return false and leave result null
            // rather than throw.
            Assert.False(GenericObjXmlDeserializer.GenericDeserialize(out result, out fullPath, typeof(Item), this.folder, "sub", "other"));
            Assert.Null(result);
        }

        [Fact]
        public void SerializeToFileInfoAndBack()
        {
            object result;
            var file = new FileInfo(Path.Combine(this.folder, "item.xml"));
            GenericObjXmlSerializer.GenericSerializeToFile(this.item, file);

            Assert.True(GenericObjXmlDeserializer.GenericDeserialize(out result, typeof(Item), file));
            Assert.Equal("a", ((Item)result).Name);
        }

        [Fact]
        public void StringValuesToFolderAndBack()
        {
            string result;
            string fullPath;
            GenericObjXmlSerializer.SerializerStringValues("<raw/>", this.folder, "sub", "raw");

            Assert.True(GenericObjXmlDeserializer.DeserializeStringXmlValues(out result, out fullPath, this.folder, "sub", "raw"));
            // The text read back carries a trailing newline that the stored value did not have.
            Assert.Equal("<raw/>" + Environment.NewLine, result);
        }

        [Fact]
        public void DataContractToFileAndBackAndToString()
        {
            object result;
            // The data contract write is handed a path inside a folder created here first.
            Directory.CreateDirectory(this.folder);
            // The method returns the file it wrote, whose full name is then used to read it back.
            var file = GenericObjXmlSerializer.GenericDataContractSerializeToFile(this.item, new FileInfo(Path.Combine(this.folder, "item.xml")));

            Assert.True(GenericObjXmlDeserializer.GenericDataContractDeserialize(out result, typeof(Item), file.FullName));
            Assert.Equal(2, ((Item)result).Count);
            // Only the element is checked, so any namespace attributes in the output do not affect
            // the result.
            Assert.Contains("<Name>a</Name>", GenericObjXmlSerializer.GenericDataContractSerializeToString(this.item));
        }

        [Fact]
        public void XmlStringsWithAndWithoutNamespace()
        {
            var plain = this.item.SerializeNoNamespace();

            Assert.Equal("a", ((Item)this.item.Serialize().Deserialize(typeof(Item))).Name);
            // The no-namespace output must carry no xmlns attribute at all, yet still read back
            // through DeserializeNoNamespace.
            Assert.DoesNotContain("xmlns", plain);
            Assert.Equal(2, ((Item)plain.DeserializeNoNamespace(typeof(Item))).Count);
        }
    }
}
