/*
 * Demo component built on NPDisabledFeatureDemo that declares inspector-editable row height and
 * contact limit, plus fields for contacts, their pictures and a scroll view.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo
	{		
		[SerializeField]
		private		float	m_eachRowHeight			= 150f;
		[SerializeField]
		private		int		m_maxContactsToRender	= 50;
		
		private		float					m_eachColumnWidth;
		private		AddressBookContact[] 	m_contactsInfo;
		private		Texture[]				m_contactPictures;
		private		GUIScrollView			m_contactsScrollView;
	}
}
