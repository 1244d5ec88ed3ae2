/*
 * Two Exchange server versions, each with a Description attribute equal to its member name.
 */
using System.ComponentModel;

namespace Evrolor.Common
{
  public enum ExchangeServers
  {
    [Description("Exchange2007_SP1")]
    Exchange2007_SP1,
    [Description("Exchange2010_SP2")]
    Exchange2010_SP2
  }
}
