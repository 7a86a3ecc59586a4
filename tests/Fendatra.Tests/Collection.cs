using Xunit;

/// <summary>Tests that change the current folder or show forms run one at a time.</summary>
[CollectionDefinition("Ui", DisableParallelization = true)]
public class UiCollection
{
}
