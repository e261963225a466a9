public partial class PackageSkyManager : Package {
	private SkyManager gcy;

	public PackageSkyManager() {
	}

	public PackageSkyManager(SkyManager _bi) {
		gcy = _bi;
	}

	public override PackageType GetPackageType() {
		return PackageType.SkyManager;
	}

	public override void Read(System.IO.BinaryReader _reader) {
		// Deserializes into the instance held by SkyManager.Instance, not a new object.
		gcy = SkyManager.Instance;
		gcy.Read(_reader);
	}

	public override void Write(System.IO.BinaryWriter _writer) {
		// The base fields are written before the sky payload.
		base.Write(_writer);
		gcy.Write(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback) {
		if (_world == null) {
			return;
		}
		_world.B77AA = gcy;
	}

	public override int GetEstimatedPackageSize() {
		return 8;
	}
}
