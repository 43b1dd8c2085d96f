/*
 * Checks the data formats directly, without a host run: encoded resource elements, the CSV table
 * reader and key-protected save files are each round-tripped, then given bad input.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

/// <summary>The data rules every job rests on: resource elements, master tables and save files.</summary>
public class DataTests
{
	const string KEY = "0123456789abcdef";
	static readonly byte[] IV = Encoding.ASCII.GetBytes("fedcba9876543210");

	[Fact]
	public void ResourceElementDecodesAndRefusesTamperedData()
	{
		byte[] fe = GameServer.Packs.Encode(Encoding.UTF8.GetBytes("id,name\n1,Pip\n"), KEY, IV);
		Assert.Equal("id,name\n1,Pip\n", Encoding.UTF8.GetString(ResourceFileElement.Decode(fe, KEY)));
		fe[16] ^= 1;	// the stored MD5 no longer matches the data
		// A failed check yields null rather than an exception, and so does input that was never
		// encoded.
		Assert.Null(ResourceFileElement.Decode(fe, KEY));
		Assert.Null(ResourceFileElement.Decode(Encoding.ASCII.GetBytes("PK\u0003\u0004 not an element"), KEY));
	}

	[Fact]
	public void TableKeepsEmptyColumnsInPlaceAndCountsItsRows()
	{
		ResourceCSV csv = new ResourceCSV();
		csv.Attach("id,name,hp\r\n1,,300\r\n2,\"Lu\"\"lu\",x\r\n");
		Assert.Equal(3, csv.GetRowNumber());
		// Cells are read as (column, row) with the header as row 0, so (2, 1) is the hp value 300
		// of the first data row.
		Assert.Equal(300, csv.GetInteger(2, 1));
		Assert.Equal("", csv.GetString(1, 1));
		// The doubled quote collapses to one, but the surrounding quotes stay in the value.
		Assert.Equal("\"Lu\"lu\"", csv.GetString(1, 2));
		Assert.Equal(0, csv.GetInteger(2, 2));
		// Text that is not a number and cells outside the table both read as 0.
		Assert.Equal(0, csv.GetInteger(5, 9));
	}

	[Fact]
	public void SaveFileRoundTripsAndNeedsItsKey()
	{
		string path = Path.GetTempFileName();
		try
		{
			SaveData.Save(path, new Dictionary<string, object> { { "turn", 3 }, { "name", "Pip" } }, KEY);
			JsonDic save = SaveData.Load(path, KEY);
			Assert.Equal(3, save.GetInt("turn"));
			Assert.Equal("Pip", save.GetString("name"));
			Assert.False(SaveData.Load(path, "fedcba9876543210").IsExist("turn"));
		}
		finally { File.Delete(path); }
	}
}
