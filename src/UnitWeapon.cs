/// <summary>
/// Plain data holder for a weapon entry: two independent strings, Link and Turret, both null until
/// set, with no logic.
/// </summary>
public class UnitWeapon
{
    private string _Link;

    private string _Turret;

    public string Link
    {
        get
        {
            return _Link;
        }

        set
        {
            _Link = value;
        }
    }

    public string Turret
    {
        get
        {
            return _Turret;
        }

        set
        {
            _Turret = value;
        }
    }
}
