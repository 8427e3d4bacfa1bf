namespace Base
{
	/// <summary>
	/// A sprite bundle's address and the version of its images.
	/// </summary>
	public sealed class BundleData
	{
		public BundleData(string url, int version)
		{
			Url = url;
			Version = version;
		}

		public string Url { get; private set; }
		public int Version { get; private set; }
	}
}
