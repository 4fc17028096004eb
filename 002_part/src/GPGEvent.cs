/*
 * Plain field-only record of an event's count, description, id, image, name and visibility.
 */
using System;

public class GPGEvent
{
   public long count;
   public string eventDescription;
   public string eventId;
   public string imageUrl;
   public string name;
   public Boolean visible;
}
