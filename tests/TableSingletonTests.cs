/*
 * Checks that TableSingleton<T>.instance gives one object until ClearAllTableSingleton, after
 * which the next read builds a new object; a second clear does the same.
 */
using Xunit;

[Collection("Tables")]
public class TableSingletonTests
{
    private class Sheet
    {
    }

    [Fact]
    public void ClearAllTableSingletonMakesTheNextInstanceANewObject()
    {
        var before = TableSingleton<Sheet>.instance;
        Assert.Same(before, TableSingleton<Sheet>.instance);

        TableSingletonManager.ClearAllTableSingleton();

        var after = TableSingleton<Sheet>.instance;
        Assert.NotSame(before, after);
        TableSingletonManager.ClearAllTableSingleton();
        Assert.NotSame(after, TableSingleton<Sheet>.instance);
    }
}
