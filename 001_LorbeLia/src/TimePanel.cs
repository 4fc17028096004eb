/*
 * Shows a countdown as two-digit hours, minutes and seconds, each digit in its own IntLabel.
 * TimePanel takes a starting TimeSpan, subtracts frame time in Update and redraws every frame
 * while no component has gone negative.
 */
using LorbeLia;
using UnityEngine;

[System.Serializable]
public class TimeSlot
{
    [SerializeField] private IntLabel label1;
    [SerializeField] private IntLabel label2;

    public IntLabel Label1
    {
        get { return label1; }
        set { label1 = value; }
    }

    public IntLabel Label2
    {
        get { return label2; }
        set { label2 = value; }
    }

    public void UpdateLayout(int value)
    {
        // D2 pads to two digits, so 7 becomes "07" and shows 0 and 7. TimeSpan hours, minutes and
        // seconds stay below 60, so two digits are enough.
        var valueString = value.ToString("D2");     
        Label1.Value = int.Parse(valueString[0].ToString());
        Label2.Value = int.Parse(valueString[1].ToString());
    }
}

public class TimePanel : MonoBehaviour
{
    [SerializeField] private GameObject content;
    [SerializeField] private TimeSlot hours;
    [SerializeField] private TimeSlot minutes;
    [SerializeField] private TimeSlot seconds;

    public TimeSlot Hours
    {
        get { return hours; }
        set { hours = value; }
    }

    public TimeSlot Minutes
    {
        get { return minutes; }
        set { minutes = value; }
    }

    public TimeSlot Seconds
    {
        get { return seconds; }
        set { seconds = value; }
    }

    public GameObject Content
    {
        get { return content; }
        set { content = value; }
    }

    public System.TimeSpan Current
    {
        get;
        set;
    }

    public void UpdateLayout(System.TimeSpan timeSpan)
    {
        Log.Info("GUI.Offer","TimeSpan is set to " + Current.Hours + ":" + Current.Minutes + ":" + Current.Seconds);
        Current = timeSpan;
        UpdateLayout();
    }

    private void UpdateLayout()
    {
        // Just below zero all three components still read 0, but from a full second below zero
        // they turn negative, so the display stays at 00:00:00.
        if (Current.Seconds >= 0 && Current.Minutes >= 0 && Current.Hours >= 0)
        {
            Hours.UpdateLayout(Current.Hours);
            Minutes.UpdateLayout(Current.Minutes);
            Seconds.UpdateLayout(Current.Seconds);
        }
    }

    public void Update()
    {
        // Uses scaled frame time, so the countdown follows Time.timeScale.
        Current = Current.Subtract(System.TimeSpan.FromSeconds(Time.deltaTime));
        UpdateLayout();
    }

    public void SetActive(bool toggle)
    {
        NGUITools.SetActive(Content, toggle);
    }
    
}
