/*
 * Abstract base giving stored documents an id string and a creation time.
 */
using System;

public abstract class Doc
{
    public string _id;
    public DateTime Created;
}
