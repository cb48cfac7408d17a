/// <summary>
/// One chip plan of the store; p_id is also the store's product id.
/// </summary>
public class ChipPlanModel
{
    public string p_id;
    public int chips;
    public string price;
}
