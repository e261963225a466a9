public partial class PackageSkyManager : Package {
	private SkyManager skyManager;

	public PackageSkyManager() {
	}

	/// <summary>
	/// Keeps the given SkyManager so that Write can serialize its state.
	/// </summary>
	public PackageSkyManager(SkyManager _skyManager) {
		skyManager = _skyManager;
	}

	public override PackageType GetPackageType() {
		return PackageType.SkyManager;
	}

	public override void Read(System.IO.BinaryReader _reader) {
		// Deserializes into the instance held by SkyManager.Instance, not a new object.
		skyManager = SkyManager.Instance;
		skyManager.Read(_reader);
	}

	public override void Write(System.IO.BinaryWriter _writer) {
		// The base class's data goes out before the sky state.
		base.Write(_writer);
		skyManager.Write(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback) {
		// Without a world nothing is assigned; otherwise the world takes the held instance, which
		// after Read is SkyManager.Instance.
		if (_world == null) {
			return;
		}
		_world.skyManager = skyManager;
	}

	public override int GetEstimatedPackageSize() {
		// A fixed estimate that does not depend on the sky state written.
		return 8;
	}
}
