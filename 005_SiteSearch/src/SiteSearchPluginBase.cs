/*
 * Base for search plugins; by default, Find reports no match and outputs null.
 */
namespace SiteSearch;


using CatalogLoaderCommon;

public class SiteSearchPluginBase : Runnable {

	virtual public bool Find(string text, out Product product) {

		product = null;
		return false;

	}

} // class SiteSearchPluginBase
