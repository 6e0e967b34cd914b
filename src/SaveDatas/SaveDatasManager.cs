/*
 * Declares the save-data manager as a SingleDontDestroy singleton whose Start and Update hooks do
 * nothing.
 */
using Quantized.Game.Singleton;
using Quantized.Game.Camera;
using Quantized.Game.SaveDatas.Map.Xml;
using Quantized.Game.SaveDatas.Map;
using Quantized.Game.SaveDatas.SavePoint;

namespace Quantized.Game.SaveDatas
{
	public class SaveDatasManager : SingleDontDestroy<SaveDatasManager>
	{
		public void Start ()
		{
		}

		public void Update ()
		{
		}
	}
}
