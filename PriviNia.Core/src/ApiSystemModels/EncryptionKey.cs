/*
 * Named key-value row identified by an explicit integer primary key.
 */
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Core.ApiSystemModels
{
    public class EncryptionKey
    {
        [Key]
        public int Id { get; set; }
        public string KeyName { get; set; }
        public string KeyValue { get; set; }
    }
}
