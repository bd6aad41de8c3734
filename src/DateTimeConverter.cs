/*
 * Lets JsonFx store DateTime values as a flat object of six integer fields and rebuild them from
 * that object.
 */
using System;
using System.Collections.Generic;

using JsonFx.Json;

public class DateTimeConverter : JsonConverter
{
    #region JsonConverter Members

    public override bool CanConvert(Type t)
    {
        return t == typeof(DateTime);
    }
    /// <summary>
    /// Only whole seconds are written: milliseconds and Kind are dropped, so 14:07:09.500 reads
    /// back as 14:07:09 with Kind Unspecified.
    /// </summary>
    public override Dictionary<string, object> WriteJson(Type type, object value)
    {

        DateTime initialValue = (DateTime)value;

        var combinedObject =
            new Dictionary<string, object>();

        combinedObject.Add("y", initialValue.Year);
        combinedObject.Add("m", initialValue.Month);
        combinedObject.Add("d", initialValue.Day);


        combinedObject.Add("hh", initialValue.Hour);
        combinedObject.Add("mm", initialValue.Minute);
        combinedObject.Add("ss", initialValue.Second);

        return combinedObject;
    }

    public override object ReadJson(System.Type type, Dictionary<string, object> value)
    {
        // Each field goes through ToString and int.Parse, so any numeric type the reader produced
        // is accepted; a missing key throws KeyNotFoundException and out-of-range parts make the
        // DateTime constructor throw.
        int year = int.Parse(value["y"].ToString());
        int month = int.Parse(value["m"].ToString());
        int day = int.Parse(value["d"].ToString());
        int hour = int.Parse(value["hh"].ToString());
        int min = int.Parse(value["mm"].ToString());
        int sec = int.Parse(value["ss"].ToString());
        return new DateTime(year, month, day, hour, min, sec);
    }

    #endregion
}
