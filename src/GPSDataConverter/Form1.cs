/*
 * A Windows Forms window that holds a latitude and a longitude in several forms at once: decimal
 * degrees, whole degrees with minutes and decimal seconds, decimal minutes, and a direction
 * letter. Each value lives in a native cell from Module1.@new that DeleteNativeValues releases.
 * Editing a box fires its TextChanged handler. The handler parses the text into that box's cell
 * and, on success, passes the pointers of the box's group to a Module1 rule. Convert then rewrites
 * every box with bUpdating set, so the TextChanged events this raises are ignored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GPSDataConverter;

public partial class Form1 : Form
{
	/// <summary>
	/// Each of these twelve pointers refers to one cell allocated in the constructor. Convert
	/// passes the latitude set or the longitude set to a rule together.
	/// </summary>
	private unsafe int* pLatDeg;

	private unsafe int* pLongDeg;

	private unsafe int* pLatMin;

	private unsafe int* pLongMin;

	private unsafe double* pLatDecMin;

	private unsafe double* pLongDecMin;

	private unsafe double* pLatDecSec;

	private unsafe double* pLongDecSec;

	private unsafe double* pLatDecDeg;

	private unsafe double* pLongDecDeg;

	/// <summary>
	/// Stores the direction letter as one byte. Parse writes only 'N' or 'S' here, upper-cased, and
	/// the constructor starts it at 'N'.
	/// </summary>
	private unsafe sbyte* pNorthOrSouth;

	private unsafe sbyte* pEastOrWest;

	/// <summary>
	/// While true, every Parse overload returns false. Text written by code therefore neither
	/// stores a value nor starts another conversion.
	/// </summary>
	private bool bUpdating;

	/// <summary>
	/// Taken once from the current culture and used for all parsing. The ToString calls in
	/// UpdateValues format with whatever culture is current at the time.
	/// </summary>
	private System.Globalization.NumberFormatInfo ni;

	private GroupBox latitudeGroupBox;

	private Label latDirLabel;

	private TextBox latDirTextBox;

	private Label latMinLabel;

	private TextBox latMinTextBox;

	private Label latDecSecLabel;

	private TextBox latDecSecTextBox;

	private Label latDecMinLabel;

	private TextBox latDecMinTextBox;

	private Label latDegLabel;

	private TextBox latDegTextBox;

	private Label latDecDegLabel;

	private TextBox latDecDegTextBox;

	private GroupBox longitudeGroupBox;

	private Label longDirLabel;

	private TextBox longDirTextBox;

	private Label longMinLabel;

	private TextBox longMinTextBox;

	private Label longDecSecLabel;

	private TextBox longDecSecTextBox;

	private Label longDecMinLabel;

	private TextBox longDecMinTextBox;

	private Label longDegLabel;

	private TextBox longDegTextBox;

	private Label longDecDegLabel;

	private TextBox longDecDegTextBox;

	private System.ComponentModel.IContainer components;

	public unsafe Form1()
	{
		pLatDeg = (int*)Module1.@new(sizeof(int));
		*pLatDeg = 0;
		pLongDeg = (int*)Module1.@new(sizeof(int));
		*pLongDeg = 0;
		pLatMin = (int*)Module1.@new(sizeof(int));
		*pLatMin = 0;
		pLongMin = (int*)Module1.@new(sizeof(int));
		*pLongMin = 0;
		pLatDecMin = (double*)Module1.@new(sizeof(double));
		*pLatDecMin = 0;
		pLongDecMin = (double*)Module1.@new(sizeof(double));
		*pLongDecMin = 0;
		pLatDecSec = (double*)Module1.@new(sizeof(double));
		*pLatDecSec = 0;
		pLongDecSec = (double*)Module1.@new(sizeof(double));
		*pLongDecSec = 0;
		pLatDecDeg = (double*)Module1.@new(sizeof(double));
		*pLatDecDeg = 0;
		pLongDecDeg = (double*)Module1.@new(sizeof(double));
		*pLongDecDeg = 0;
		pNorthOrSouth = (sbyte*)Module1.@new(sizeof(sbyte));
		*pNorthOrSouth = (sbyte)'N';
		pEastOrWest = (sbyte*)Module1.@new(sizeof(sbyte));
		*pEastOrWest = (sbyte)'E';
		ni = System.Globalization.NumberFormatInfo.CurrentInfo;
		// InitializeComponent must come before UpdateValues, because it creates the boxes. The
		// first fill runs with bUpdating set because each Text assignment raises TextChanged.
		InitializeComponent();
		bUpdating = true;
		UpdateValues();
		bUpdating = false;
	}

	/// <summary>
	/// A disposing call disposes the components and frees the native cells. The other path frees
	/// only the native cells.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			try
			{
				DisposeManagedResources();
			}
			finally
			{
				base.Dispose(true);
			}
		}
		else
		{
			try
			{
				DeleteNativeValues();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}

	/// <summary>
	/// Releases the twelve cells in the reverse of their allocation order.
	/// </summary>
	private unsafe void DeleteNativeValues()
	{
		Module1.delete(pEastOrWest);
		Module1.delete(pNorthOrSouth);
		Module1.delete(pLongDecDeg);
		Module1.delete(pLatDecDeg);
		Module1.delete(pLongDecSec);
		Module1.delete(pLatDecSec);
		Module1.delete(pLongDecMin);
		Module1.delete(pLatDecMin);
		Module1.delete(pLongMin);
		Module1.delete(pLatMin);
		Module1.delete(pLongDeg);
		Module1.delete(pLatDeg);
	}

	private void DisposeManagedResources()
	{
		if (components != null)
		{
			components.Dispose();
		}
		DeleteNativeValues();
	}

	/// <summary>
	/// Builds two group boxes with six label and text-box pairs placed the same way in each.
	/// Convert tells the groups apart by each box's Parent, so a box must stay inside its group.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
		latitudeGroupBox = new GroupBox();
		latDirLabel = new Label();
		latDirTextBox = new TextBox();
		latMinLabel = new Label();
		latMinTextBox = new TextBox();
		latDecSecLabel = new Label();
		latDecSecTextBox = new TextBox();
		latDecMinLabel = new Label();
		latDecMinTextBox = new TextBox();
		latDegLabel = new Label();
		latDegTextBox = new TextBox();
		latDecDegLabel = new Label();
		latDecDegTextBox = new TextBox();
		longitudeGroupBox = new GroupBox();
		longDirLabel = new Label();
		longDirTextBox = new TextBox();
		longMinLabel = new Label();
		longMinTextBox = new TextBox();
		longDecSecLabel = new Label();
		longDecSecTextBox = new TextBox();
		longDecMinLabel = new Label();
		longDecMinTextBox = new TextBox();
		longDegLabel = new Label();
		longDegTextBox = new TextBox();
		longDecDegLabel = new Label();
		longDecDegTextBox = new TextBox();
		latitudeGroupBox.SuspendLayout();
		longitudeGroupBox.SuspendLayout();
		SuspendLayout();
		latitudeGroupBox.Controls.Add(latDirLabel);
		latitudeGroupBox.Controls.Add(latDirTextBox);
		latitudeGroupBox.Controls.Add(latMinLabel);
		latitudeGroupBox.Controls.Add(latMinTextBox);
		latitudeGroupBox.Controls.Add(latDecSecLabel);
		latitudeGroupBox.Controls.Add(latDecSecTextBox);
		latitudeGroupBox.Controls.Add(latDecMinLabel);
		latitudeGroupBox.Controls.Add(latDecMinTextBox);
		latitudeGroupBox.Controls.Add(latDegLabel);
		latitudeGroupBox.Controls.Add(latDegTextBox);
		latitudeGroupBox.Controls.Add(latDecDegLabel);
		latitudeGroupBox.Controls.Add(latDecDegTextBox);
		latitudeGroupBox.Location = new Point(12, 14);
		latitudeGroupBox.Name = "latitudeGroupBox";
		latitudeGroupBox.Size = new Size(280, 143);
		latitudeGroupBox.TabIndex = 4;
		latitudeGroupBox.TabStop = false;
		latitudeGroupBox.Text = "Latitude";
		latDirLabel.Location = new Point(218, 94);
		latDirLabel.Name = "latDirLabel";
		latDirLabel.Size = new Size(50, 13);
		latDirLabel.TabIndex = 13;
		latDirLabel.Text = "Direction";
		latDirTextBox.Location = new Point(221, 110);
		latDirTextBox.Name = "latDirTextBox";
		latDirTextBox.Size = new Size(50, 20);
		latDirTextBox.TabIndex = 12;
		latDirTextBox.TextChanged += latDirTextBox_TextChanged;
		latMinLabel.Location = new Point(62, 55);
		latMinLabel.Name = "latMinLabel";
		latMinLabel.Size = new Size(50, 13);
		latMinLabel.TabIndex = 7;
		latMinLabel.Text = "Minutes";
		latMinTextBox.Location = new Point(65, 71);
		latMinTextBox.Name = "latMinTextBox";
		latMinTextBox.Size = new Size(50, 20);
		latMinTextBox.TabIndex = 6;
		latMinTextBox.TextChanged += latMinTextBox_TextChanged;
		latDecSecLabel.Location = new Point(118, 55);
		latDecSecLabel.Name = "latDecSecLabel";
		latDecSecLabel.Size = new Size(100, 13);
		latDecSecLabel.TabIndex = 9;
		latDecSecLabel.Text = "Decimal seconds";
		latDecSecTextBox.Location = new Point(121, 71);
		latDecSecTextBox.Name = "latDecSecTextBox";
		latDecSecTextBox.Size = new Size(150, 20);
		latDecSecTextBox.TabIndex = 8;
		latDecSecTextBox.TextChanged += latDecSecTextBox_TextChanged;
		latDecMinLabel.Location = new Point(62, 94);
		latDecMinLabel.Name = "latDecMinLabel";
		latDecMinLabel.Size = new Size(100, 13);
		latDecMinLabel.TabIndex = 11;
		latDecMinLabel.Text = "Decimal minutes";
		latDecMinTextBox.Location = new Point(65, 110);
		latDecMinTextBox.Name = "latDecMinTextBox";
		latDecMinTextBox.Size = new Size(150, 20);
		latDecMinTextBox.TabIndex = 10;
		latDecMinTextBox.TextChanged += latDecMinTextBox_TextChanged;
		latDegLabel.Location = new Point(6, 55);
		latDegLabel.Name = "latDegLabel";
		latDegLabel.Size = new Size(50, 13);
		latDegLabel.TabIndex = 5;
		latDegLabel.Text = "Degrees";
		latDegTextBox.Location = new Point(9, 71);
		latDegTextBox.Name = "latDegTextBox";
		latDegTextBox.Size = new Size(50, 20);
		latDegTextBox.TabIndex = 4;
		latDegTextBox.TextChanged += latDegTextBox_TextChanged;
		latDecDegLabel.Location = new Point(6, 16);
		latDecDegLabel.Name = "latDecDegLabel";
		latDecDegLabel.Size = new Size(100, 13);
		latDecDegLabel.TabIndex = 3;
		latDecDegLabel.Text = "Decimal degrees";
		latDecDegTextBox.Location = new Point(9, 32);
		latDecDegTextBox.Name = "latDecDegTextBox";
		latDecDegTextBox.Size = new Size(150, 20);
		latDecDegTextBox.TabIndex = 2;
		latDecDegTextBox.TextChanged += latDecDegTextBox_TextChanged;
		longitudeGroupBox.Controls.Add(longDirLabel);
		longitudeGroupBox.Controls.Add(longDirTextBox);
		longitudeGroupBox.Controls.Add(longMinLabel);
		longitudeGroupBox.Controls.Add(longMinTextBox);
		longitudeGroupBox.Controls.Add(longDecSecLabel);
		longitudeGroupBox.Controls.Add(longDecSecTextBox);
		longitudeGroupBox.Controls.Add(longDecMinLabel);
		longitudeGroupBox.Controls.Add(longDecMinTextBox);
		longitudeGroupBox.Controls.Add(longDegLabel);
		longitudeGroupBox.Controls.Add(longDegTextBox);
		longitudeGroupBox.Controls.Add(longDecDegLabel);
		longitudeGroupBox.Controls.Add(longDecDegTextBox);
		longitudeGroupBox.Location = new Point(300, 14);
		longitudeGroupBox.Name = "longitudeGroupBox";
		longitudeGroupBox.Size = new Size(280, 143);
		longitudeGroupBox.TabIndex = 14;
		longitudeGroupBox.TabStop = false;
		longitudeGroupBox.Text = "Longitude";
		longDirLabel.Location = new Point(218, 94);
		longDirLabel.Name = "longDirLabel";
		longDirLabel.Size = new Size(50, 13);
		longDirLabel.TabIndex = 13;
		longDirLabel.Text = "Direction";
		longDirTextBox.Location = new Point(221, 110);
		longDirTextBox.Name = "longDirTextBox";
		longDirTextBox.Size = new Size(50, 20);
		longDirTextBox.TabIndex = 12;
		longDirTextBox.TextChanged += longDirTextBox_TextChanged;
		longMinLabel.Location = new Point(62, 55);
		longMinLabel.Name = "longMinLabel";
		longMinLabel.Size = new Size(50, 13);
		longMinLabel.TabIndex = 7;
		longMinLabel.Text = "Minutes";
		longMinTextBox.Location = new Point(65, 71);
		longMinTextBox.Name = "longMinTextBox";
		longMinTextBox.Size = new Size(50, 20);
		longMinTextBox.TabIndex = 6;
		longMinTextBox.TextChanged += longMinTextBox_TextChanged;
		longDecSecLabel.Location = new Point(118, 55);
		longDecSecLabel.Name = "longDecSecLabel";
		longDecSecLabel.Size = new Size(100, 13);
		longDecSecLabel.TabIndex = 9;
		longDecSecLabel.Text = "Decimal seconds";
		longDecSecTextBox.Location = new Point(121, 71);
		longDecSecTextBox.Name = "longDecSecTextBox";
		longDecSecTextBox.Size = new Size(150, 20);
		longDecSecTextBox.TabIndex = 8;
		longDecSecTextBox.TextChanged += longDecSecTextBox_TextChanged;
		longDecMinLabel.Location = new Point(62, 94);
		longDecMinLabel.Name = "longDecMinLabel";
		longDecMinLabel.Size = new Size(100, 13);
		longDecMinLabel.TabIndex = 11;
		longDecMinLabel.Text = "Decimal minutes";
		longDecMinTextBox.Location = new Point(65, 110);
		longDecMinTextBox.Name = "longDecMinTextBox";
		longDecMinTextBox.Size = new Size(150, 20);
		longDecMinTextBox.TabIndex = 10;
		longDecMinTextBox.TextChanged += longDecMinTextBox_TextChanged;
		longDegLabel.Location = new Point(6, 55);
		longDegLabel.Name = "longDegLabel";
		longDegLabel.Size = new Size(50, 13);
		longDegLabel.TabIndex = 5;
		longDegLabel.Text = "Degrees";
		longDegTextBox.Location = new Point(9, 71);
		longDegTextBox.Name = "longDegTextBox";
		longDegTextBox.Size = new Size(50, 20);
		longDegTextBox.TabIndex = 4;
		longDegTextBox.TextChanged += longDegTextBox_TextChanged;
		longDecDegLabel.Location = new Point(6, 16);
		longDecDegLabel.Name = "longDecDegLabel";
		longDecDegLabel.Size = new Size(100, 13);
		longDecDegLabel.TabIndex = 3;
		longDecDegLabel.Text = "Decimal degrees";
		longDecDegTextBox.Location = new Point(9, 32);
		longDecDegTextBox.Name = "longDecDegTextBox";
		longDecDegTextBox.Size = new Size(150, 20);
		longDecDegTextBox.TabIndex = 2;
		longDecDegTextBox.TextChanged += longDecDegTextBox_TextChanged;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(592, 169);
		Controls.Add(longitudeGroupBox);
		Controls.Add(latitudeGroupBox);
		Icon = (Icon)resources.GetObject("$this.Icon");
		Name = "Form1";
		StartPosition = FormStartPosition.CenterScreen;
		Text = "GPS data conversions";
		latitudeGroupBox.ResumeLayout(false);
		latitudeGroupBox.PerformLayout();
		longitudeGroupBox.ResumeLayout(false);
		longitudeGroupBox.PerformLayout();
		ResumeLayout(false);
	}

	/// <summary>
	/// Every assignment raises that box's TextChanged, so callers set bUpdating first. The
	/// direction byte is cast back to char for display.
	/// </summary>
	private unsafe void UpdateValues()
	{
		latDecDegTextBox.Text = (*pLatDecDeg).ToString();
		latDegTextBox.Text = (*pLatDeg).ToString();
		latDecMinTextBox.Text = (*pLatDecMin).ToString();
		latMinTextBox.Text = (*pLatMin).ToString();
		latDecSecTextBox.Text = (*pLatDecSec).ToString();
		latDirTextBox.Text = ((char)(*pNorthOrSouth)).ToString();
		longDecDegTextBox.Text = (*pLongDecDeg).ToString();
		longDegTextBox.Text = (*pLongDeg).ToString();
		longDecMinTextBox.Text = (*pLongDecMin).ToString();
		longMinTextBox.Text = (*pLongMin).ToString();
		longDecSecTextBox.Text = (*pLongDecSec).ToString();
		longDirTextBox.Text = ((char)(*pEastOrWest)).ToString();
	}

	/// <summary>
	/// Decimal degrees use FromDecDeg. Whole degrees, minutes and decimal seconds share FromDms,
	/// decimal minutes use FromDecMin, and the direction uses FromDir.
	/// </summary>
	private unsafe void latDecDegTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(latDecDegTextBox, pLatDecDeg))
		{
			Convert(latDecDegTextBox, Module1.FromDecDeg);
		}
	}

	private unsafe void latDegTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(latDegTextBox, pLatDeg))
		{
			Convert(latDegTextBox, Module1.FromDms);
		}
	}

	private unsafe void latMinTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(latMinTextBox, pLatMin))
		{
			Convert(latMinTextBox, Module1.FromDms);
		}
	}

	private unsafe void latDecSecTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(latDecSecTextBox, pLatDecSec))
		{
			Convert(latDecSecTextBox, Module1.FromDms);
		}
	}

	private unsafe void latDecMinTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(latDecMinTextBox, pLatDecMin))
		{
			Convert(latDecMinTextBox, Module1.FromDecMin);
		}
	}

	private unsafe void latDirTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(latDirTextBox, pNorthOrSouth, 'N', 'S'))
		{
			Convert(latDirTextBox, Module1.FromDir);
		}
	}

	private unsafe void longDecDegTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(longDecDegTextBox, pLongDecDeg))
		{
			Convert(longDecDegTextBox, Module1.FromDecDeg);
		}
	}

	private unsafe void longDegTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(longDegTextBox, pLongDeg))
		{
			Convert(longDegTextBox, Module1.FromDms);
		}
	}

	private unsafe void longMinTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(longMinTextBox, pLongMin))
		{
			Convert(longMinTextBox, Module1.FromDms);
		}
	}

	private unsafe void longDecSecTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(longDecSecTextBox, pLongDecSec))
		{
			Convert(longDecSecTextBox, Module1.FromDms);
		}
	}

	private unsafe void longDecMinTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(longDecMinTextBox, pLongDecMin))
		{
			Convert(longDecMinTextBox, Module1.FromDecMin);
		}
	}

	private unsafe void longDirTextBox_TextChanged(object sender, EventArgs e)
	{
		if (Parse(longDirTextBox, pEastOrWest, 'E', 'W'))
		{
			Convert(longDirTextBox, Module1.FromDir);
		}
	}

	private unsafe bool Parse(TextBox box, double* value)
	{
		// If parsing fails, the cell keeps its old value and no rule runs. Part-typed text such as
		// "-" therefore leaves the other boxes as they were.
		if (bUpdating || !double.TryParse(box.Text, System.Globalization.NumberStyles.Float, ni, out double parsed))
		{
			return false;
		}
		*value = parsed;
		return true;
	}

	private unsafe bool Parse(TextBox box, int* value)
	{
		// The Integer style allows a sign and surrounding white space but no decimal point, so
		// "12.5" is rejected here.
		if (bUpdating || !int.TryParse(box.Text, System.Globalization.NumberStyles.Integer, ni, out int parsed))
		{
			return false;
		}
		*value = parsed;
		return true;
	}

	private unsafe bool Parse(TextBox box, sbyte* direction, char positive, char negative)
	{
		// Only the first character counts, upper-cased. "south" is accepted as 'S', and an empty
		// box becomes a space, which is rejected.
		char letter = box.Text.Length > 0 ? char.ToUpperInvariant(box.Text[0]) : ' ';
		if (bUpdating || (letter != positive && letter != negative))
		{
			return false;
		}
		*direction = (sbyte)letter;
		return true;
	}

	// Applies the rule to the box's group and shows every value, leaving the box as it was typed.
	private unsafe void Convert(TextBox box, Module1.Rule rule)
	{
		// Any box whose parent is not the latitude group is treated as longitude.
		if (box.Parent == latitudeGroupBox)
		{
			rule(pLatDecDeg, pLatDeg, pLatMin, pLatDecMin, pLatDecSec, pNorthOrSouth, 'N', 'S');
		}
		else
		{
			rule(pLongDecDeg, pLongDeg, pLongMin, pLongDecMin, pLongDecSec, pEastOrWest, 'E', 'W');
		}
		// UpdateValues overwrites the box being edited with its formatted value. Under a culture
		// using '.', typing "1.50" would show as "1.5", so the typed text and caret are saved and
		// restored.
		string text = box.Text;
		int caret = box.SelectionStart;
		bUpdating = true;
		UpdateValues();
		// bUpdating is still set here, so putting the text back causes no new parse or conversion.
		box.Text = text;
		box.SelectionStart = caret;
		bUpdating = false;
	}
}
