/// <summary>
/// The language a localisation attribute applies to.
/// </summary>
public enum LanguageCode
{
}
