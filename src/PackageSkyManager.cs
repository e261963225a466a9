public partial class PackageSkyManager : Package {
	private hw gcy;

	public PackageSkyManager() {
	}

	public PackageSkyManager(hw _bi) {
		gcy = _bi;
	}

	public override PackageType GetPackageType() {
		return PackageType.SkyManager;
	}

	public override void Read(System.IO.BinaryReader _reader) {
		// Deserializes into the instance held by hw.gda, not a new object.
		gcy = hw.gda;
		gcy.B2AAA(_reader);
	}

	public override void Write(System.IO.BinaryWriter _writer) {
		// The base fields are written before the sky payload.
		base.Write(_writer);
		gcy.gdo(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback) {
		if (_world == null) {
			return;
		}
		_world.skyManager = gcy;
	}

	public override int GetEstimatedPackageSize() {
		return 8;
	}
}
