using System;

// JsonUtility can't store a DateTime, so the date is kept as its ticks.
[Serializable]
public class SerializableDate
{
    public long ticks;

    public SerializableDate(DateTime date)
    {
        ticks = date.Ticks;
    }

    public DateTime ToDateTime()
    {
        return new DateTime(ticks);
    }
}
