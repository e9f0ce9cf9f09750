/// <summary>
/// Plain base of the models that are not behaviours (achievements, boosts, prisoners).
/// </summary>
public class IxdeniaObject
{
}
