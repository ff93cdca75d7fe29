/*
 * A WPF page whose only active response is leaving: a caller hands keyboard actions to
 * UpdateUIElement, which navigates back on the exit key and ignores all other actions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using arinc429.Helpers;

namespace arinc429.Views.VT429
{
	/// <summary>
	/// Interaction logic for VTCFDSBufferView.xaml
	/// </summary>
	public partial class VTCFDSBufferView : Page
	{
		public VTCFDSBufferView()
		{
			InitializeComponent();
		}

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void Page_Unloaded(object sender, RoutedEventArgs e)
		{
		}

		private void CFDSBufferGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
		{
		}

		/// <summary>
		/// Only the action picks the branch; value and value1 are not read here.
		/// </summary>
		public void UpdateUIElement(Helpers.eKeyBoardActions action, Object value, Object value1)
		{

			switch (action)
			{
				case eKeyBoardActions.KeyNumericPressed:
					break;
				case eKeyBoardActions.MoveToNextValue:
					break;
				case eKeyBoardActions.ChangeKeyboardFocusDownControl:
					break;
				case eKeyBoardActions.ChangeKeyboardFocusUpControl:
					break;
				case eKeyBoardActions.ShowTooltip:
					break;
				case eKeyBoardActions.KeyEnterPressed:
					break;
				case eKeyBoardActions.KeyCLRPressed:
					break;
				case eKeyBoardActions.KeyESCPressed:
					break;
				case eKeyBoardActions.KeyNextPressed:
					break;
				case eKeyBoardActions.KeyExitPressed:
					// This needs the page to be hosted by a navigator with an earlier entry in its
					// back history, because GoBack returns to that entry.
					NavigationService.GoBack();
					break;
				case eKeyBoardActions.MoveFocusToControl:
					break;
				default:
					break;
			}
		}
	}
}
