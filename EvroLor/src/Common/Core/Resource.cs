/*
 * Holds a resource's numeric ID, an overridable FullName and an AbteilungId; only ID is marked as
 * a DataMember.
 */
using System.Runtime.Serialization;

namespace EvroLor.Common.Core
{
  public class Resource
  {
    [DataMember]
    public ulong ID { get; set; }

    public virtual string FullName { get; set; }

    public ulong AbteilungId { get; set; }
  }
}
