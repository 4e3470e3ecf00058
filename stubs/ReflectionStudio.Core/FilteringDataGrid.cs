// Stand-in for ReflectionStudio.Core's FilteringDataGrid: a plain DataGrid, without the filter row.
using System.Windows.Controls;

namespace Labs.Filtering
{
    public class FilteringDataGrid : DataGrid
    {
    }
}
