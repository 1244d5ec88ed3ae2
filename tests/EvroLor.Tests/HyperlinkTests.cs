/*
 * Checks the URIs a TimeTableAction builds for itself: the base link names the object kind and its
 * ID, and AddAction appends the chosen action as an "action" query parameter.
 */
using Evrolor.Zeiterfassung.Data;
using Evrolor.Zeiterfassung.Data.Interfaces;
using Xunit;

namespace EvroLor.Tests
{
    public class HyperlinkTests
    {
        [Fact]
        public void ActionLinkNamesEntryAndAction()
        {
            var action = new TimeTableAction { ID = 1000 };

            Assert.Equal("aze://local/object/entryaction/1000", action.GetBaseUri().ToString());
            Assert.Equal("aze://local/object/entryaction/1000?action=accept", action.GetBaseUri().AddAction(HyperlinkAction.accept).ToString());
            Assert.Equal("aze://local/object/entryaction/1000?action=reject", action.GetBaseUri().AddAction(HyperlinkAction.reject).AbsoluteUri);
        }
    }
}
