#if UNITY_EDITOR
using System;
using UnityEngine;
using UnityEditor;
using System.IO;
using Engine.Utility;
using Engine;

public class CreateClass
{
    [MenuItem("OurDefine/TableGeneration/CreateClass")]
    public static void Generation()
    {
        if(! Directory.Exists(IOHandler.GetSubIOPath()))
            Directory.CreateDirectory(IOHandler.GetSubIOPath());


        TextPathConfig config = TextPathConfig.Instance;

        string _mResPath = Application.dataPath.Replace("Assets", "TempData/Data.xlsx");
        string _mTempResPath = Application.dataPath.Replace("Assets", "TempData/tempData.xlsx");

        if (File.Exists(_mTempResPath))
            File.Delete(_mTempResPath);

        if(File.Exists(_mResPath))
            File.Copy(_mResPath, _mTempResPath);


        for (int i = 0; i < config.InputPaths.Count; i++)
        {
            try
            {

                UnityExcelReader reader = new UnityExcelReader(config.InputPaths[i]);
                string sheetName = reader.GetSheetName();
                TableInfo tableInfo = new TableInfo(config.HeadPaths[sheetName], config.DataPaths[i]);
                tableInfo.GetIntInfoFromXLSX();
                tableInfo.GenerationScript(i < config.InputPaths.Count - 1);


            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }


        }

    }
}
#endif
