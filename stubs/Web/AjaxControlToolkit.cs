// Stand-in for AjaxControlToolkit, which NuGet does not serve here: the pages declare
// AutoCompleteExtender fields, and no code calls a member of it.
namespace AjaxControlToolkit
{
    public class AutoCompleteExtender : System.Web.UI.Control
    {
    }
}
