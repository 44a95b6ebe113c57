using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Resource
{
    /// <summary>
    /// UCS message resource: the texts of Resource/&lt;name&gt;.txt (e.g. UCSNTService.txt, shipped beside this class)
    /// </summary>
    public class UCSResource : ResourceBase
    {
        public UCSResource(string inResourceName)
            : base(inResourceName)
        {
        }
    }
}
