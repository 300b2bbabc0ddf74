using System.Collections.Generic;

namespace DorsaRex
{
  /// <summary>
  /// Represents a single translated word or sentence.
  /// </summary>
  public class Text
  {
    /// <summary>
    /// Indexing property, indexed by language code.
    /// </summary>
    /// <param name="lang">Language code for the requested text.</param>
    /// <returns>The text associated with the translated language.</returns>
    public string this[string lang]
    {
      get
      {
        // Throws KeyNotFoundException when no text exists for the language; Texts must be assigned
        // first or this throws NullReferenceException.
        return Texts[lang];
      }
      set
      {
        // Adds the language or overwrites its existing text, since the dictionary indexer never
        // rejects duplicates.
        Texts[lang] = value;
      }
    }

    /// <summary>
    /// The unique identifier for this translated text.
    /// </summary>
    /// <remarks>
    /// Can be seen as an alternative access point.
    /// </remarks>
    public string Id
    { get; set; }

    /// <summary>
    /// Collection of translated texts, indexed by language code
    /// </summary>
    public Dictionary<string, string> Texts
    { get; set; }
  }
}
