/*
 * One raw CSV row held as an ordered list of cells, which LINQtoCSV fills through IDataRow.
 */
using LINQtoCSV;
using System.Collections.Generic;

public class MyDataRow : List<DataRowItem>, IDataRow
{ }
