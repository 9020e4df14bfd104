/*
 * Turns a manifest XML element into a read-only description of one image. The constructor takes
 * the root's `Image` child and reads five required attributes from it: `Name`, `PartNumber`,
 * `Version`, `VolumeLabel` and `Encrypted`. It then collects the `RelativePath` of every `File`
 * under `FileList`. Any missing element or attribute throws `ArgumentException`, so a constructed
 * instance always has every value set. `ToString` joins the label, version and part number for
 * display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Dorleren.Omt.Service.Operation.Map.Build;

public class ImageManifest
{
	private readonly string m_volumeLabel;

	private readonly string m_imageName;

	private readonly string m_partNumber;

	private readonly float m_version;

	private readonly bool m_encrypt;

	private readonly IReadOnlyList<string> m_relativeFilePaths;

	public string VolumeLabel => m_volumeLabel;

	public string ImageName => m_imageName;

	public string PartNumber => m_partNumber;

	public float Version => m_version;

	public bool Encrypt => m_encrypt;

	public IReadOnlyList<string> Files => m_relativeFilePaths;

	public ImageManifest(XElement manifest)
	{
		if (manifest == null)
		{
			throw new ArgumentNullException("manifest");
		}
		// Element lookups are qualified with the root's default namespace, so the manifest may
		// declare one or none. Attributes are looked up without a namespace, as unprefixed XML
		// attributes have none.
		XNamespace xmlns = manifest.GetDefaultNamespace();
		XElement image = manifest.Element(xmlns + "Image");
		if (image == null)
		{
			throw new ArgumentException("manifest does not contain an 'Image' child element", "manifest");
		}
		XAttribute imageName = image.Attribute("Name");
		if (imageName == null)
		{
			throw new ArgumentException("Image tag missing attribute 'Name'", "manifest");
		}
		m_imageName = imageName.Value;
		XAttribute partNumber = image.Attribute("PartNumber");
		if (partNumber == null)
		{
			throw new ArgumentException("Image tag missing attribute 'PartNubmer'", "manifest");
		}
		m_partNumber = partNumber.Value;
		XAttribute version = image.Attribute("Version");
		if (version == null)
		{
			throw new ArgumentException("Image tag missing attribute 'Version'", "manifest");
		}
		// The invariant culture makes "1.5" parse as 1.5 whatever the machine's locale.
		// `NumberStyles.Any` also accepts signs, separators and currency symbols. Text that still
		// does not parse throws `FormatException`, not `ArgumentException`.
		m_version = float.Parse(version.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
		XAttribute volumeLabel = image.Attribute("VolumeLabel");
		if (volumeLabel == null)
		{
			throw new ArgumentException("Image tag missing attribute 'VolumeLabel'", "manifest");
		}
		m_volumeLabel = volumeLabel.Value;
		XAttribute encrypt = image.Attribute("Encrypted");
		if (encrypt == null)
		{
			throw new ArgumentException("Image tag missing attribute 'Encrypted'", "manifest");
		}
		// Empty, whitespace or exactly "0" gives false. Any other text, such as "1" or "yes",
		// gives true.
		m_encrypt = !string.IsNullOrWhiteSpace(encrypt.Value) && encrypt.Value != "0";
		XElement fileList = image.Element(xmlns + "FileList");
		if (fileList == null)
		{
			throw new ArgumentException("manifest does not contain a 'FileList' child element", "manifest");
		}
		List<string> relativeFilePaths = new List<string>();
		// Only direct `File` children are read, in document order, with duplicates kept. An empty
		// `FileList` yields an empty list rather than an error.
		foreach (XElement file in fileList.Elements(xmlns + "File"))
		{
			XAttribute relativePath = file.Attribute("RelativePath");
			if (relativePath == null)
			{
				throw new ArgumentException("File tag missing attribute 'RelativePath'", "manifest");
			}
			relativeFilePaths.Add(relativePath.Value);
		}
		m_relativeFilePaths = relativeFilePaths.AsReadOnly();
	}

	public override string ToString()
	{
		return $"{VolumeLabel} v{Version} ({PartNumber})";
	}
}
