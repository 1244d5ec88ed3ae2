/*
 * Checks that both login credential types keep their ID, name and password after a write and read
 * through the DataContractSerializer. The generic helper serializes into a memory stream and
 * deserializes from that same stream.
 */
using System.IO;
using System.Runtime.Serialization;
using EvroLor.Common.Core;
using Xunit;

namespace EvroLor.Tests
{
    public class LoginAkkreditivTests
    {
        private static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // The stream must be rewound first, otherwise ReadObject would start at the end of
                // the data just written and find nothing to read.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void CredentialsKeepTheirValuesThroughTheDataContractSerializer()
        {
            var direkt = RoundTrip(new DirektLoginAkkreditiv { ID = 42, Passwort = "geheim" });
            var manuell = RoundTrip(new ManuellLoginAkkreditiv { Name = "emuster", Passwort = "geheim" });

            Assert.Equal(42ul, direkt.ID);
            Assert.Equal("geheim", direkt.Passwort);
            Assert.Equal("emuster", manuell.Name);
            Assert.Equal("geheim", manuell.Passwort);
        }
    }
}
