/// <summary>
/// Three stereotypes with explicit integer values 0, 1 and 2.
/// </summary>
public enum HumanStereotype {
    Sucker = 0, Bro = 1, Athlete = 2
}
