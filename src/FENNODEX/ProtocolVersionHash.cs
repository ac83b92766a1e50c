using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace FENNODEX
{
    /// <summary>
    /// The protocol version the socket.io handlers send on connect: an MD5 over the message
    /// classes of one protocol namespace (type names, enum values, field names and types), so
    /// client and server agree only while they were built from the same message definitions.
    /// </summary>
    public static class ProtocolVersionHash
    {
        public static string Of(Type protocolType)
        {
            string protocolNamespace = protocolType.Namespace;
            StringBuilder description = new StringBuilder();

            foreach (Type type in protocolType.Assembly.GetTypes().Where(t => t.Namespace == protocolNamespace).OrderBy(t => t.FullName, StringComparer.Ordinal))
            {
                description.Append(type.FullName).Append('{');
                if (type.IsEnum)
                {
                    foreach (string name in Enum.GetNames(type))
                    {
                        description.Append(name).Append('=').Append(Convert.ToInt64(Enum.Parse(type, name))).Append(';');
                    }
                }
                else
                {
                    foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(p => p.Name, StringComparer.Ordinal))
                    {
                        description.Append(property.Name).Append(':').Append(property.PropertyType.ToString()).Append(';');
                    }
                }
                description.Append('}');
            }

            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(description.ToString()));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
