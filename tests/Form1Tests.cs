/*
 * Drives Form1 only by setting the Text of its boxes, found by name, and checks what the form
 * writes into the other boxes of the same latitude or longitude group. Each test builds its own
 * unshown form, so no state passes between tests, and every assertion follows the assignment at
 * once.
 */
using System.Windows.Forms;
using Xunit;

namespace GPSDataConverter.Tests;

public class Form1Tests
{
	/// <summary>
	/// Nested controls are searched too; indexing [0] throws when no control has that name, so a
	/// renamed box fails here.
	/// </summary>
	private static TextBox Box(Form1 form, string name)
	{
		return (TextBox)form.Controls.Find(name, true)[0];
	}

	private static double Number(Form1 form, string name)
	{
		return double.Parse(Box(form, name).Text);
	}

	[Fact]
	public void NewFormShowsZerosNorthAndEast()
	{
		using Form1 form = new Form1();
		foreach (string name in new[] { "latDecDeg", "latDeg", "latMin", "latDecMin", "latDecSec", "longDecDeg", "longDeg", "longMin", "longDecMin", "longDecSec" })
		{
			Assert.Equal("0", Box(form, name + "TextBox").Text);
		}
		Assert.Equal("N", Box(form, "latDirTextBox").Text);
		Assert.Equal("E", Box(form, "longDirTextBox").Text);
	}

	[Fact]
	public void DecimalDegreesGiveTheParts()
	{
		using Form1 form = new Form1();
		Box(form, "latDecDegTextBox").Text = "-33.8675";
		Assert.Equal("33", Box(form, "latDegTextBox").Text);
		Assert.Equal("52", Box(form, "latMinTextBox").Text);
		// 0.8675 × 60 = 52.05 decimal minutes, and its fraction 0.05 × 60 gives 3 seconds; the
		// minus sign becomes S.
		Assert.Equal(52.05, Number(form, "latDecMinTextBox"), 6);
		Assert.Equal(3, Number(form, "latDecSecTextBox"), 6);
		Assert.Equal("S", Box(form, "latDirTextBox").Text);
		Assert.Equal("0", Box(form, "longDecDegTextBox").Text);
	}

	[Fact]
	public void DirectionSetsTheSign()
	{
		using Form1 form = new Form1();
		Box(form, "latDecDegTextBox").Text = "-33.8675";
		Box(form, "latDirTextBox").Text = "n";
		Assert.Equal(33.8675, Number(form, "latDecDegTextBox"), 9);
		Box(form, "latDirTextBox").Text = "x";
		// An unknown letter and an empty box leave the sign as it was.
		Box(form, "latDirTextBox").Text = "";
		Assert.Equal(33.8675, Number(form, "latDecDegTextBox"), 9);
		Box(form, "latDirTextBox").Text = "South";
		Assert.Equal(-33.8675, Number(form, "latDecDegTextBox"), 9);
	}

	[Fact]
	public void DegreesMinutesAndSecondsGiveDecimalInTheLongitudeGroup()
	{
		using Form1 form = new Form1();
		Box(form, "longDegTextBox").Text = "151";
		Box(form, "longMinTextBox").Text = "12";
		Box(form, "longDecSecTextBox").Text = "30";
		Box(form, "longDirTextBox").Text = "W";
		// 12 + 30/60 = 12.5 minutes, and 151 + 12.5/60 ≈ 151.2083333, negated by W.
		Assert.Equal(-151.2083333, Number(form, "longDecDegTextBox"), 6);
		Assert.Equal(12.5, Number(form, "longDecMinTextBox"), 9);
		Box(form, "longDecDegTextBox").Text = "10.5";
		// A positive value sets E, and the latitude group keeps its defaults.
		Assert.Equal("E", Box(form, "longDirTextBox").Text);
		Assert.Equal("0", Box(form, "latDecDegTextBox").Text);
		Assert.Equal("N", Box(form, "latDirTextBox").Text);
	}

	[Fact]
	public void DecimalMinutesGiveTheParts()
	{
		using Form1 form = new Form1();
		Box(form, "latDirTextBox").Text = "S";
		Box(form, "latDegTextBox").Text = "10";
		Box(form, "latDecMinTextBox").Text = "45.5";
		Assert.Equal("45", Box(form, "latMinTextBox").Text);
		// 45.5 gives 45 minutes and 0.5 × 60 = 30 seconds; S negates 10 + 45.5/60 ≈ 10.7583333.
		Assert.Equal(30, Number(form, "latDecSecTextBox"), 9);
		Assert.Equal(-10.7583333, Number(form, "latDecDegTextBox"), 6);
	}

	[Fact]
	public void TextThatDoesNotParseChangesNothing()
	{
		string[] names = { "latDecDegTextBox", "latDegTextBox", "latMinTextBox", "latDecMinTextBox", "latDecSecTextBox", "latDirTextBox" };
		// Length - 1 leaves out the direction box.
		for (int i = 0; i < names.Length - 1; i++)
		{
			using Form1 form = new Form1();
			Box(form, "latDecDegTextBox").Text = "-33.8675";
			string[] before = System.Array.ConvertAll(names, name => Box(form, name).Text);
			foreach (string text in new[] { "", "-", "abc", "1e" })
			{
				// Only the box typed into may change, so its expected text becomes what was typed.
				before[i] = Box(form, names[i]).Text = text;
				Assert.Equal(before, System.Array.ConvertAll(names, name => Box(form, name).Text));
			}
		}
	}

	[Fact]
	public void TheBoxTypedInKeepsItsText()
	{
		using Form1 form = new Form1();
		Box(form, "latDecDegTextBox").Text = "45.";
		// The edited box keeps its raw text, so the trailing dot stays while 45 reaches the
		// degrees box.
		Assert.Equal("45.", Box(form, "latDecDegTextBox").Text);
		Assert.Equal("45", Box(form, "latDegTextBox").Text);
	}
}
