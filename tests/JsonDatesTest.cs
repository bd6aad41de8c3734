/*
 * Round-trips an object through JsonFx's writer and reader with a DateTimeConverter registered on
 * both sides, and checks that the time comes back without its milliseconds while the other field
 * is unchanged.
 */
using System;
using System.Text;
using JsonFx.Json;
using Xunit;

public class JsonDatesTest
{
	public class Holder
	{
		public DateTime when;
		public int count;
	}

	[Fact]
	public void DateTimeConverterRoundTripsToTheWholeSecond()
	{
		var writerSettings = new JsonWriterSettings();
		writerSettings.AddTypeConverter(new DateTimeConverter());
		var sb = new StringBuilder();
		new JsonWriter(sb, writerSettings).Write(new Holder { when = new DateTime(2026, 3, 4, 10, 15, 30, 750), count = 2 });

		var readerSettings = new JsonReaderSettings();
		readerSettings.AddTypeConverter(new DateTimeConverter());
		Holder back = new JsonReader(sb.ToString(), readerSettings).Deserialize<Holder>();

		Assert.Equal(new DateTime(2026, 3, 4, 10, 15, 30), back.when);
		Assert.Equal(2, back.count);
	}
}
