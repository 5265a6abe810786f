/*
 * Callback with an index and a point object; with only System imported, Object here is
 * System.Object.
 */
using System;

namespace VeldaRia.Makinom.UI
{
	public delegate void NavigationBarPointChanged( int index, Object pointObject );
}
