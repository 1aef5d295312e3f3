/*
 * Builds one faction from the faction table: its name, starting money and a ten-slot unit roster.
 * The enemy logic uses it to pick the best roster unit and map-point part to deploy. It saves or
 * loads the faction and its units between marker strings. Table numbers at or above
 * CL15C.NUM_SEIRYOKU are local factions, which share one template row; lower numbers are main
 * factions with their own rows. Load only fills UnitList entries that the constructor has already
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARVALIX;

namespace CL15
{
	/// <summary>
	/// ユニットには雇用する際のランクMAX(初期5)でHPを決めておいて、雇用の都度HP＝(+)上昇とし、00%~100%までのユニット雇用率を時間経過後決定する
	///					ユニット.弾上回りのHP↑(u.ExpUp++)＊(小)
	///						雇用率％↑(++)＊(小)＊(u.UseCount等)	例：ジバク5％だったらUseCount＝5
	///			＊滞在効果と支配効果を別々に扱うので、旧式の滞在値=r(50)編成力のようなものは扱えなくなる。
	///			
	/// 次の灰色ＵＩ：ユニット再配置画面で使用
	///  [N1].near_gray		＝修正力で入れ替え可能なユニットの番号。雇用ユニットがシャッフルされずに且つ自勢力以外、もしくは前日の雇用ユニット
	/// 
	/// 編成力＝Seiryoku_r*50の値分引かれない代わりに、維持費は2で固定
	/// </summary>
	public class SeiryokuParam
	{
		public int Money {
			get
			{
				return _Money;
			}
			set
			{
				_Money = value;
			}
		}

		public int _Money = 0;

		public int NumDataS = -1;	//0~番号

		public int DokurituSeiryokuNum = -1;	//デザであつかう

		public string Name = "";	//勢力名
		public List<UnitParam> UnitList = null;	//ユニットリスト(メインなら所属勢力の固定ユニット5があとは暫定勢力のを使いまわす。地方は全部暫定勢力データを使いまわす)

		public enum SeiryokuType
		{
			MAIN,		//(デザ用(本編ステ分に割り当てられた勢力5＋プレイヤー))
			DOKURITU,	//(ゲームで使われている地方勢力)
		};
		public SeiryokuType SType = SeiryokuType.MAIN;

		public int NumVariableUnit = 0;
		public int NumStaticUnit = 0;

		public int Enemy_Power = 0;
		public bool IsNextToPlayerSeiryoku = false;

		/// <summary>
		/// Both roster loops add exactly ten entries, one per slot, with empty slots as NOUNIT
		/// placeholders. UnitList[i] is therefore the unit just added, and slot order is kept for
		/// the priority used in CheckSetUnitFromList.
		/// </summary>
		public SeiryokuParam( int datas_num )
		{
			NumDataS = datas_num;
			if( datas_num >= CL15C.NUM_SEIRYOKU )
			{
				SType = SeiryokuType.DOKURITU;
				DokurituSeiryokuNum = NumDataS - CL15C.NUM_SEIRYOKU;

				Name = "地方勢力";
				Money = 80;
			}
			else
			{
				SType = SeiryokuType.MAIN;

				Name	= CL15D.GetString( CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME		, datas_num );
				Money	= CL15D.GetInt(    CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.INIT_MONEY, datas_num );
			}

			UnitList	= new List<UnitParam>();
			NumStaticUnit = 0;
			NumVariableUnit = 0;
			switch( SType )
			{
			case SeiryokuType.MAIN:
				for( int i=0; i<10; i++ )
				{
					// The table value goes to the name-matching UnitParam constructor, so a filled
					// slot holds a unit name and an empty one the string -1.
					string unit_snum = CL15D.GetString( CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.UNIT0_TYPE+i, datas_num );
					if( unit_snum == "-1" ) UnitList.Add( new UnitParam( CL15C.NOUNIT ) );
					else
					{
						UnitList.Add( new UnitParam( unit_snum ) );
						//個別HP基本値
						UnitList[i].Koyou_HP_Base = CL15D.GetInt( CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.UNIT0_HP+i, datas_num );
						// Main-faction units whose base number is below 3 count as variable and
						// the rest as static; local factions count every filled slot as variable.
						if( UnitList[UnitList.Count-1].BaseUnitNum < 3 )	NumVariableUnit++;
						else												NumStaticUnit++;
					}
				}
				break;
			case SeiryokuType.DOKURITU:
				for( int i=0; i<10; i++ )
				{
					// Every local faction reads row 0 of table format 1, whatever datas_num is.
					string unit_snum = CL15D.GetString( CL15D.FORMAT.SEIRYOKU, 1, DSEIRYOKU.UNIT0_TYPE+i, 0 );
					if( unit_snum == "-1" ) UnitList.Add( new UnitParam( CL15C.NOUNIT ) );
					else
					{
						UnitList.Add( new UnitParam( unit_snum ) );
						//個別HP基本値
						UnitList[i].Koyou_HP_Base = CL15D.GetInt( CL15D.FORMAT.SEIRYOKU, 1, DSEIRYOKU.UNIT0_HP+i, 0 );
						NumVariableUnit++;
					}
				}
				break;
			}

			Enemy_Power = 0;

		}

		/// <summary>
		/// Scores each roster unit against the two parts of tar_po and writes the best unit index
		/// and part into e_order. It returns false when no unit can use either part. Score = hire
		/// HP * rate / CurCost / cost_rate², times 1.1 when the part already holds the same unit; a
		/// part holding a different unit scores 0 and is never chosen. Example: HP 100, non-star,
		/// CurCost 40, cost_rate 1 gives 2.525 for an empty part and 2.7775 for a same-unit part.
		/// </summary>
		public bool CheckSetUnitFromList( MapPoint tar_po, SLG_MainTask.EnemyThinkController.EnemyOrder e_order, int snum )
		{
			int[] base_num	= new int[2];
			float[] value_unit = new float[UnitList.Count];
			int[] pos_unit = new int[UnitList.Count];
			for( int i=0; i<UnitList.Count; i++ ) pos_unit[i] = -1;
			for( int j=0; j<2; j++ )
				{ base_num[j] = tar_po.Unit[j].BaseUnitNum; }
			for( int i=0; i<UnitList.Count; i++ )
			{//UnitListのキーが小さい＝＞優先出撃
				if( UnitList[i].CurUnitNum == CL15C.NOUNIT ) continue;

				float cost_rate = (float)UnitList[i].CurCost/(float)UnitList[i].Cost_Base;//元のコストとの比率
				// With Cost_Base 40, CurCost 56 gives 1.4 and passes, while 60 gives 1.5 and is
				// excluded.
				if( cost_rate > 1.4f )//40だったら56でアウト
				{
					value_unit[i] = -1f;//高コストのものは配置しない
					continue;
				}

				//targetの駒状態。	empty=0, same_unit=1, different_unit=-1
				int[]   target_unitstate = new int[2];
				for( int j=0; j<2; j++ )
				{
					if		( tar_po.Unit[j].BaseUnitNum == CL15C.NOUNIT )	target_unitstate[j] = 0;
					else if	( tar_po.Unit[j].BaseUnitNum == UnitList[i].CurUnitNum )	target_unitstate[j] = 1;
					else													target_unitstate[j] = -1;
				}

				float koyou_rate = 1.01f;
				int flag_star = CL15D.GetInt( CL15D.FORMAT.UNIT , 0, DUNIT.TYPE, UnitList[i].CurUnitNum );
				if( flag_star == 1 )	koyou_rate = 1.3f;//スターだったら雇用ちょっとアップ

				// With -1 as the player number and a null list, this returns Koyou_HP_Base for any
				// snum other than -1.
				float koyou_base = UnitList[i].GetKoyouHP( snum, -1, null );//アイテム影響なんてしないし、プレイヤーのClassなんて読んで大丈夫か
				for( int j=0; j<2; j++ )
				{
					float value = 0f;
					switch( target_unitstate[j] )
					{
					case 0:
						value = ( koyou_base * koyou_rate / UnitList[i].CurCost / cost_rate / cost_rate );
						break;
					case 1:
						value = ( koyou_base * koyou_rate / (UnitList[i].CurCost) * 1.1f / cost_rate / cost_rate );
						break;
					default:
						//なにもしないそのエリアを使えません。
						break;
					}

					// value_unit starts at 0, so only a positive score records a part, and on
					// equal scores the first part is kept.
					if( value_unit[i] < value )
					{
						value_unit[i]	= value;
						pos_unit[i]		= j;
					}
				}


			}
			float value_unit_max = -1f;
			int num_unit = -1;
			int pos_unit_max = -1;
			for( int i=0; i<value_unit.Length; i++ )
			{
				// The strict comparison keeps the lowest index on ties, so earlier roster slots
				// win.
				if( value_unit_max < value_unit[i] && pos_unit[i] != -1 )
				{
					value_unit_max	= value_unit[i];
					num_unit		= i;
					pos_unit_max	= pos_unit[i];
				}
			}

			if( num_unit != -1 )
			{
				e_order.BaseUnitListNum = num_unit;
				e_order.TargetPointPart = pos_unit_max;
				return true;
			}
			else
			{
				return false;
			}

		}

		#region//データ保存用

		/// <summary>
		/// Writes a start marker, the table number, money, the unit count, each unit's block and an
		/// end marker; Load reads the same order and only shows a message when a marker is missing.
		/// </summary>
		public void Save( JalvirixSW sw )
		{
			sw.Write( "S_START" );//DとかVで、始まらない約束

			sw.Write( NumDataS );			//0~番号

			sw.Write( Money );     //お金
			//Unitが複数のため、個数を最初に
			sw.Write( UnitList.Count );
			for( int i=0; i<UnitList.Count; i++ )
			{
				UnitList[i].Save( sw );
			}

			sw.Write("S_END");
		}
		public void Load( JalvirixSR sr )
		{//CND不定問題で受けない
			if(sr.ReadString(1) != "S_START") MsgBox.Show( "勢力個別書き込みの開始合図がありません:"+sr.ReadString(0) );

			// Name and SType are rebuilt from the table number rather than read from the stream.
			NumDataS = sr.ReadInt(1);
			if( NumDataS < CL15C.NUM_SEIRYOKU )
			{
				Name = CL15D.GetString( CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, NumDataS );
				SType = SeiryokuType.MAIN;
			}
			else
			{
				Name = "地方勢力";
				SType = SeiryokuType.DOKURITU;
			}
			Money				= sr.ReadInt(1);
			int num_unit		= sr.ReadInt(1);//Unit個数
			// Indexes existing UnitList entries, so num_unit must not exceed the roster built by
			// the constructor.
			for( int i=0; i<num_unit; i++ )
			{
				UnitList[i].Load( sr );
			}
			if( sr.ReadString(1) != "S_END" ) MsgBox.Show( "勢力個別書き込みの終了合図がありません:"+sr.ReadString(0) );
		}

		#endregion
	}
}
