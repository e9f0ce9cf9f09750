/*
 * A list-like data row with a count, indexed get and set, Clear, and Add of DataRowItem.
 */
namespace LINQtoCSV
{
	public interface IDataRow
	{
		int Count { get; }

		void Clear();

		void Add(DataRowItem item);

		DataRowItem this[int index] { get; set; }
	}
}
