namespace ApplicationProfiler.Rules
{
	/// <summary>
	/// The options of one Flex config generation: the analyzed process, the registry rules and the
	/// file-system rules.
	/// </summary>
	public class Options
	{
		public ProcessOptions Process = new ProcessOptions();
		public RegistryOptions Registry = new RegistryOptions();
		public FileSystemOptions FileSystem = new FileSystemOptions();
	}
}
