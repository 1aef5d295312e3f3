/*
 * Holds one owned item's table index, list slot, grade and purchase and use counters, and turns
 * the item's name and grade into one effect number. ItemSyoriCalc is the only place the grade is
 * read. Save and Load write and read the same five integers in the same order, so the two must
 * change together.
 */
using System;
using System.Text;
using GARVALIX;


namespace CL15
{
	public class ItemParam : IDisposable
	{
		public int DataSNum = -1;            //datasからの番号
		public int ListNum = -1;             //アイテムリスト中の番号

		public enum ITEM_NAME
		{
			Honoo_No_Yubiwa,		//炎の指輪:使うと以後ターンの終わりまで、自分のユニットの攻撃力が25％アップする(使うと消滅)
			Bannou_Yaku,			//万能薬:使うとユニットの体力を全回復
			Sabita_Tokei,			//錆びた時計:使うと以後ターンの終わりまで、自分のユニットのコストが25％下がる(使うと消滅)
			Fushigi_Na_Kirakira,	//不思議なキラキラ:拾った日のターンの終わり以降、修正力が+Lvされる
			Taiyou_No_Kagami,		//太陽の鏡:拾った日のターンの終わり以降、仮ポイントが+Lvされる
			Kenjya_No_Hai,			//賢者の杯:拾った日のターンの終わり以降、アクションポイントが30％ずつ割り増しになる
			Yuganda_Renzu,			//歪んだレンズ:自分のユニットのコストが毎ターン20％ずつ節約される
			Hanagara_No_Hankachi,	//花柄のハンカチ:拾った日のターンの終わり以降、体力が+Lvされる
			Atarashii_Note,			//新しいノート:拾った日のターンの終わり以降、自勢力の全ユニットのコストが３％ずつ節約される
			Inazuma_No_Tanken,		//稲妻の短剣:拾った日のターンの終わり以降、何かと攻撃力が50％ずつアップする
			Nenki_No_Haitta_Hue,	//年季の入った笛:コストの編成情報を<Lv>枚引く
			Maryoku_Shinzui,		//魔力真髄:魔力が80%の確率で1アップする
		}

		public int ShopBuyNum = 0;           //買った累計数
		public int UseFlag = 0;              //使用フラグ(使用したらインクリメントされる。当日に1以上だったら使用したことになる)

		public string Name = "";             //アイテム名
		public int Level = 0;                //アイテム等級

		/// <summary>
		/// Name comes from the item table row snum and is what ItemSyoriCalc switches on, so the
		/// table text must match the case labels exactly; Level starts at 0, which makes every
		/// effect neutral or zero until it is raised.
		/// </summary>
		public ItemParam( int snum, int listnum )
		{
			DataSNum = snum;
			ListNum = listnum;
			Name	= CL15D.GetString( CL15D.FORMAT.ITEM, 0, DITEM.NAME, snum );
			Level	= 0;
		}

		/// <summary>
		/// Field order here must match Load; Name is neither written here nor restored by Load.
		/// </summary>
		public void Save( JalvirixSW sw )
		{
			sw.Write( DataSNum );
			sw.Write( ListNum );
			sw.Write( Level );
			sw.Write( ShopBuyNum );
			sw.Write( UseFlag );
		}

		public void Load( JalvirixSR sr )
		{
			DataSNum	= sr.ReadInt(1);
			ListNum		= sr.ReadInt(1);
			Level		= sr.ReadInt(1);
			ShopBuyNum	= sr.ReadInt(1);
			UseFlag		= sr.ReadInt(1);
		}

		/// <summary>
		/// Returns a multiplier or an additive bonus depending on the item, and increments UseFlag
		/// on every call, including unknown names, which return 0. Example: 炎の指輪 at Level 2 before
		/// any use gives 1+0.25*2=1.5, and after one call gives 1; 万能薬 at Level 2 gives
		/// 0.8*0.8=0.64.
		/// </summary>
		public float ItemSyoriCalc()
		{
			float ret = 0f;
			switch( Name )
			{
			case "炎の指輪":
				if( UseFlag != 0 )	ret = 1f;
				else				ret = 1f + 0.25f*Level;	//１枠のものは常時25％アップ、複数枠のものは追加枚数×25％アップ
				break;
			case "万能薬":
				ret = 1f;
				for( int i=0; i<Level; i++ ) ret *= 0.8f;//0.2=20% (1*0.8f)*0.8f ... Level回掛け算する
				break;
			case "錆びた時計":
				if( UseFlag != 0 )	ret = 1f;
				else				ret = 1f - 0.25f*Level;	//１枠のものは常時25％ダウン、複数枠のものは追加枚数×25％ダウン
				break;
			case "不思議なキラキラ":
				ret = 0.1f * Level;	//修正力+(0.1*Level), 常に適用
				break;
			case "太陽の鏡":
				ret = 4f * Level;	//仮ポイント+(4*Level), 常に適用
				break;
			case "賢者の杯":
				ret = 1f + 0.3f*Level;	//１枠のものは常時30％アップ、複数枠のものは追加枚数×30％アップ
				break;
			case "歪んだレンズ":
				ret = 1f;
				for( int i=0; i<Level; i++ ) ret *= 0.8f;//0.2=20% (1*0.8f)*0.8f ... Level回掛け算する(指定場所にて、表示と計算の整合を取るためにここのほうで0.2を差っ引く形で計算)
				break;
			case "花柄のハンカチ":
				ret = Level;	//体力+(Level), 常に適用
				break;
			case "新しいノート":
				// Side effect: overwrites CostRate of every unit in the player faction with
				// 1-0.03*Level, replacing any earlier rate, while the returned value uses 0.1 per
				// level.
				for( int i=0; i<GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].UnitList.Count; i++ )
				{
					GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].UnitList[i].CostRate
						= 1f - 0.03f*Level;
				}
				ret = 1f - 0.1f*Level;	//駒代金+('+-'*0.1*Level), 常に適用
				break;
			case "稲妻の短剣":
				ret = 1f + 0.5f * Level;//1+0.5=1.5	(1ゲン*lv)	常に適用
				break;
			case "年季の入った笛":
				ret = Level;	//コスト精神試行回数+(Level), 常に適用
				break;
			case "魔力真髄":
				ret = 0f;
				// Rolls once per level, so the result ranges from 0 to Level.
				for( int i=0; i<Level; i++ ) if( JalvirixFunc.GetRandomTrue(80) ) ret++; //1アップの可能性があるのでfloat
				break;
			default:
				System.Windows.Forms.MessageBox.Show( "処理未実装のアイテムです："+Name );
				break;
			}
			
			UseFlag++;
			return ret;
		}
		public void End()
		{
			Dispose();
		}

		public void Dispose()
		{
		}
	}
}
