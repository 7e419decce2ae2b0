/// <summary>
/// An enum of two languages, with English as value 0 and Hindi as 1.
/// </summary>
public enum Language
{
    English,
    Hindi
}
