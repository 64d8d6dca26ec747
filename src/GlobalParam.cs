using System.Web;

namespace ASP
{
    // The site's application class, named by Global.asax.
    public class GlobalParam : HttpApplication
    {
    }
}
