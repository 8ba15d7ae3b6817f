/// <summary>
/// Plain holder for a single string link, with no other state or logic.
/// </summary>
public class UnitBehavior
{
    private string _Link;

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
}
