// Classes that the page creates and never calls
namespace ClsService
{
    public class ProductLevelService { }
}

namespace ClsGenTable
{
    public class genTable { }
}

namespace ClsUtils
{
    public class Utils { }
}
