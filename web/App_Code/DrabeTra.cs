// The DrabeTra names of the shared classes; each is the ChangeHope class under the name its callers use.
namespace DrabeTra
{
    public class YX_sql : ChangeHope.YX_sql { }
    public class DrabeTra_fc : ChangeHope.ChangeHope_fc { }
    public class SolsaLio_DB : ChangeHope.ChangHope_DB { }
    public class DrabeTra_CMS : ChangeHope.ChangeHope_CMS { }
    public class SolsaLio_Product : ChangeHope.ChangHope_Product { }
}
