/*
 * Round-trips a fixed Guid through ToByteArray and back, prints the dash-separated hex of the
 * bytes and the rebuilt Guid, then waits for Enter before exiting.
 */
namespace Dorbevio.API.Utilities.Utility
{
    using System;

    public class TestProgram
    {
        public static void Main(string[] args)
        {
            Guid guid = new Guid("66d3e51bdcd2544b82fa1b17af292fc2");
            Byte[] guid_in_byte_DbFormat = guid.ToByteArray();

            string hex = BitConverter.ToString(guid_in_byte_DbFormat);

            Guid db_to_guid = new Guid(guid_in_byte_DbFormat);

            Console.WriteLine(hex);
            Console.WriteLine(db_to_guid);
            Console.ReadLine();
        }
    }
}
