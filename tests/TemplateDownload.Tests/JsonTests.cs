/*
 * Exercises a JSON writer and reader in memory: text the writer produces is fed back through the
 * reader. The reader looks up properties by name and returns null when a property is absent or
 * holds another JSON type. It also walks a named array one element at a time, with repeated calls
 * on the same name.
 */
using System;
using System.IO;
using System.Text;
using Renvivan.DEM.TemplateDownload;
using Xunit;

namespace TemplateDownload.Tests
{
    public class JsonTests
    {
        /// <summary>
        /// Wraps the text as UTF-8 bytes in a memory stream, so the reader parses exactly what the
        /// writer produced without touching disk.
        /// </summary>
        static JsonReader Read(string json) => new JsonReader(new MemoryStream(Encoding.UTF8.GetBytes(json)));

        [Fact]
        public void WrittenObjectIsReadBack()
        {
            string json;
            using (var writer = new JsonWriter())
            {
                writer.Add("userName", "anne");
                // A quote, a backslash and a non-ASCII letter make the round trip depend on the
                // writer escaping them and the reader undoing that escaping.
                writer.Add("password", "p\"w\\d é");
                json = writer.ToString();
            }

            using (JsonReader reader = Read(json))
            {
                Assert.Equal("anne", reader.GetString("userName"));
                Assert.Equal("p\"w\\d é", reader.GetString("password"));
            }
        }

        [Fact]
        public void WriterIsClosedByToString()
        {
            using (var writer = new JsonWriter())
            {
                writer.Add("a", "1");
                string first = writer.ToString();
                // ToString finishes the object: a second call returns the very same string
                // instance, and any Add after it throws.
                Assert.Same(first, writer.ToString());
                Assert.Throws<InvalidOperationException>(() => writer.Add("b", "2"));
            }
        }

        [Fact]
        public void PropertiesAreReadByJsonType()
        {
            using (JsonReader reader = Read("{\"id\":42,\"text\":\"42\",\"big\":1.5,\"none\":null}"))
            {
                Assert.Equal(42L, reader.GetLong("id"));
                // A quoted number and a fractional number both give null from GetLong, so only an
                // integer literal is read as a long.
                Assert.Null(reader.GetLong("text"));
                Assert.Null(reader.GetLong("big"));
                Assert.Null(reader.GetString("id"));
                Assert.Null(reader.GetString("none"));
                Assert.Null(reader.GetString("missing"));
            }
        }

        [Fact]
        public void ArrayItemsAreWalkedOnce()
        {
            using (JsonReader reader = Read("{\"count\":2,\"items\":[{\"id\":1},\"skip\",{\"id\":2}],\"name\":\"x\"}"))
            {
                // A name bound to a string rather than an array yields false.
                Assert.False(reader.MoveToNextArrayElement("name"));
                Assert.True(reader.MoveToNextArrayElement("items"));
                Assert.Equal(1L, reader.GetLong("id"));
                // The second call passes over the bare string "skip" and stops on the object with
                // id 2.
                Assert.True(reader.MoveToNextArrayElement("items"));
                Assert.Equal(2L, reader.GetLong("id"));
                Assert.False(reader.MoveToNextArrayElement("items"));
            }

            using (JsonReader reader = Read("[{\"id\":7}]"))
            {
                // The path "." addresses a top-level array instead of a named property.
                Assert.True(reader.MoveToNextArrayElement("."));
                Assert.Equal(7L, reader.GetLong("id"));
            }
        }
    }
}
