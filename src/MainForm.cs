/*
 * Edits, stores and uses wake-up profiles in one window. The constructor loads every saved profile
 * once into a dictionary that all handlers share. Save writes the text boxes into that dictionary
 * and then writes the whole set back. Picking a name in the combo box copies that profile into the
 * text boxes. Send builds a magic packet from the current fields, and Listen starts or stops one
 * receiver kept in a field.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace WOL
{
	/// <summary>
	/// The main window: a profile's fields and the buttons that use them
	/// </summary>
	public class MainForm : Form
	{
		IWolProfileSerializer serializer = new WolProfileISSerializer();
		/// <summary>
		/// Keyed by profile name, holding SWolProfile values; the combo box items mirror these
		/// keys.
		/// </summary>
		IDictionary profiles;
		/// <summary>
		/// Null while not listening; non-null exactly while the Listen button reads Stop.
		/// </summary>
		WolReceiver receiver;
		ComboBox profile = new ComboBox();
		TextBox macAddress = new TextBox();
		TextBox ipAddress = new TextBox();
		TextBox port = new TextBox();

		/// <summary>
		/// Lays out the window and lists the saved profiles
		/// </summary>
		public MainForm()
		{
			Text = "WOL - Magic Packet Sender";
			SetClientSizeCore( 290, 165 );
			addRow( "Profile", profile, 0 );
			addRow( "MAC address", macAddress, 1 );
			addRow( "IP address", ipAddress, 2 );
			addRow( "Port", port, 3 );
			ipAddress.Text = "255.255.255.255";
			port.Text = "9";
			addButton( "Save", 0, save_Click );
			addButton( "Send", 1, send_Click );
			addButton( "Listen", 2, listen_Click );
			profile.SelectedIndexChanged += profile_SelectedIndexChanged;
			profiles = serializer.Load();
			foreach( string name in profiles.Keys )
			{
				profile.Items.Add( name );
			}
		}

		/// <summary>
		/// Starts the program
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run( new MainForm() );
		}

		private void save_Click( object sender, EventArgs e )
		{
			try
			{
				SWolProfile p = new SWolProfile();
				p.ProfileName = profile.Text;
				p.MacAddress = macAddress.Text;
				p.IPAddress = ipAddress.Text;
				// A non-numeric port throws here, before the dictionary or combo box changes, so a
				// failed save leaves no trace but the message box.
				p.PortNumber = int.Parse( port.Text );
				// Only a new name gets a combo item, so saving an existing name again replaces its
				// entry without listing it twice.
				if ( !profiles.Contains( p.ProfileName ) )
				{
					profile.Items.Add( p.ProfileName );
				}
				profiles[p.ProfileName] = p;
				serializer.Save( profiles );
			}
			catch( Exception ex )
			{
				MessageBox.Show( this, ex.Message, Text );
			}
		}

		private void profile_SelectedIndexChanged( object sender, EventArgs e )
		{
			SWolProfile p = (SWolProfile)profiles[profile.SelectedItem];
			macAddress.Text = p.MacAddress;
			ipAddress.Text = p.IPAddress;
			port.Text = p.PortNumber.ToString();
		}

		private void send_Click( object sender, EventArgs e )
		{
			try
			{
				WolUtilities.SendMagicPacket( macAddress.Text, ipAddress.Text, int.Parse( port.Text ) );
			}
			catch( Exception ex )
			{
				MessageBox.Show( this, ex.Message, Text );
			}
		}

		private void listen_Click( object sender, EventArgs e )
		{
			Button listen = (Button)sender;
			if ( receiver != null )
			{
				receiver.Dispose();
				receiver = null;
				listen.Text = "Listen";
				return;
			}
			try
			{
				WolReceiver r = new WolReceiver();
				r.Listen( int.Parse( port.Text ) );
				// Assigned only after Listen succeeds, so a failed start leaves the button reading
				// Listen and the next press tries again.
				receiver = r;
				listen.Text = "Stop";
			}
			catch( Exception ex )
			{
				MessageBox.Show( this, ex.Message, Text );
			}
		}

		private void addRow( string text, Control field, int row )
		{
			Label label = new Label();
			label.Text = text;
			// Labels sit 3 pixels lower than their fields and rows are 30 apart, so row 3's field
			// is at y = 100.
			label.SetBounds( 10, 13 + row * 30, 80, 20 );
			field.SetBounds( 100, 10 + row * 30, 180, 20 );
			Controls.Add( label );
			Controls.Add( field );
		}

		private void addButton( string text, int column, EventHandler click )
		{
			Button button = new Button();
			button.Text = text;
			// Buttons are 95 apart, so column 2 spans x = 200 to 280, ending level with the
			// fields' right edge at 100 + 180.
			button.SetBounds( 10 + column * 95, 130, 80, 25 );
			button.Click += click;
			Controls.Add( button );
		}
	}
}
