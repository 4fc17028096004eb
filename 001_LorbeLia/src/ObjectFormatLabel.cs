/*
 * Builds the label text by passing the object array Value as the argument list to string.Format,
 * so element i fills placeholder {i} of Format.
 */
using System;

//------------------------------------------------------------------------------
// ObjectFormatLabel
//------------------------------------------------------------------------------
[Serializable]
public class ObjectFormatLabel : ValueLabel<object[]>
{
  protected override string CreateFormat()
  {
    return string.Format(Format, Value);
  }
}
