/*
 * Describes one roster unit: which table unit it shows, its cost, hire HP, HP and turn state. A
 * subclass adds placement data for units tied to a map point. Cost is stored as a base value times
 * CostRate and truncated when read. Hire HP depends on whether the caller is the player faction.
 * Save and Load bracket each unit with marker strings, and the subclass appends its fields after
 * the base block.
 */
using System.Collections.Generic;
using System.Text;
using GARVALIX;


namespace CL15
{
	public class UnitParam
	{
		public int TurnEnd {
			get {
				return _TurnEnd;
			}
			set {
				_TurnEnd = value;
			}
		}
		/// <summary>
		/// Returns the same value as Koyou_HP_Base; GetKoyouHP reads it from the player's unit list
		/// as a per-unit bonus.
		/// </summary>
		public int HP_Up {
			get {
				return	Koyou_HP_Base;
			}
		}

		public int BaseUnitNum = -1;	//駒(点描柄部分)番号
		public int CurUnitNum  = -1;	//誰の駒オブジェクトIDか。これでLOVEタイプの場合はセイシンの駒参照

		public string Name = ""; //名前

		public int Lv = 1;		//ユニットレベル(ギャラリーレベルといったほうが正しいが)
		public int Exp = 0;		//ユニット経験値(何か気付いても、気付くたびにLVアップということではない、単に数えているだけ)

		public enum UNIT_STATUS
		{
			NORMAL,		//通常

			SYOUHEKI,	//納入動揺
			KOBU,		//コボ「ジバク
			MAKOU,		//魔王「ソロバ
			TEPPEKI,	//鉄壁
			CONFUSE,	//混乱
			GOUKA,		//強化(>>Koyou_HP_Baseで取扱。何がどれだけ上がっているか不明)
		}
		public UNIT_STATUS Status = UNIT_STATUS.NORMAL;

		public int Koudou = 0;	//行動値==全ユニットの行動値の和(機動性にも影響)
		public int Koyou_HP_Base = 0;	//雇用時元々HP＋毎日のアップで雇用者の駒HP時
		/// <summary>
		/// Truncates toward zero: Cost_Base 40 with CostRate 0.97 gives 38.8, read as 38.
		/// </summary>
		public int CurCost
		{
			get{
				return (int)(Cost_Base * CostRate);
			}
		}
		public int Cost_Base = -1;	//ユニット元々コスト(例：40)
		public float CostRate = 1f;	//アイテム等による、プレイヤー勢力固有⇒>>CurCostで計算 (※ユニット色だけ表示する場合はここを使わないこと)

		public int CurSeishinCost = 0;	//CurUnitNumがセイシンの場合、必要となる魔力

		public int CurHP = -1;		//ユニット(駒)の現在HP
		public int MaxHP = -1;		//ユニット(駒)のHP最大値

		public int ListNum_Kuroikiri = -1;	//黒衣きりの場合、プレイヤーリスト中のそのユニットの番号が入る
		public int _TurnEnd = 0;	//ターン終了することが確定している場合、立てる＞触らないこと


		/// <summary>
		/// For NOUNIT the table is not read, so Name stays empty and Cost_Base stays -1.
		/// </summary>
		public UnitParam( int num )
		{
			BaseUnitNum		= num;
			CurUnitNum		= num;
			TurnEnd			= 0;
			CostRate		= 1f;
			CurSeishinCost	= 0;
			Status			= UNIT_STATUS.NORMAL;
			ListNum_Kuroikiri = -1;

			if( num != CL15C.NOUNIT )
			{
				Name			= CL15D.GetString( CL15D.FORMAT.UNIT, 0, DUNIT.NAME, num );
				SetUnitCost( num );
			}

		}
		/// <summary>
		/// Linear search of the unit table by exact name; the first match sets both unit numbers
		/// and the cost. With no match the numbers keep their -1 defaults, and a message is shown
		/// when that equals CL15C.NOUNIT.
		/// </summary>
		public UnitParam( string name )
		{
			Name			= name;
			int num_unit	= CL15D.GetDataNum( CL15D.FORMAT.UNIT, 0 );
			for( int i=0; i<num_unit; i++ )
			{
				if( CL15D.GetString( CL15D.FORMAT.UNIT, 0, DUNIT.NAME, i ) == name )
				{
					BaseUnitNum	= i;
					CurUnitNum	= i;
					SetUnitCost( i );
					break;
				}
			}
			TurnEnd			= 0;
			CostRate		= 1f;
			CurSeishinCost	= 0;
			Status			= UNIT_STATUS.NORMAL;
			ListNum_Kuroikiri = -1;

			if( BaseUnitNum == CL15C.NOUNIT ) MsgBox.Show( "未設定のユニット名です："+name );

		}

		/// <summary>
		/// Cost by unit type: type 0 costs 30, type 1 costs 40, type 2 costs 0 but sets
		/// CurSeishinCost to 1, and any other type costs 0.
		/// </summary>
		public void SetUnitCost( int unit_snum )
		{
			switch( CL15D.GetString(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, unit_snum) )
			{
			case "0":
				Cost_Base = 30;
				break;
			case "1":
				Cost_Base = 40;
				break;
			case "2":
				Cost_Base = 0;
				CurSeishinCost = 1;
				break;
			default:
				Cost_Base = 0;
				break;
			}
		}
		/// <summary>
		/// No bounds apply: from 1.0 a raise gives 1.1 and a cut about 0.95; from 1.1 a cut gives
		/// about 1.025.
		/// </summary>
		public void ChangeCostRate( bool isup )
		{
			if( isup )
			{
				CostRate += 0.1f;
			}
			else
			{
				if( CostRate > 1.0 ) CostRate -= 0.075f;
				else                 CostRate -= 0.05f;
			}
		}

		public void ChangeSeishinCost()
		{
			CurSeishinCost += 3;
		}

		/// <summary>
		/// For the player faction the bonus comes from player_unitlist[CurUnitNum], so that array
		/// must cover every unit table index. Type 2 units get only that bonus; other units add it
		/// to Koyou_HP_Base. Other factions get Koyou_HP_Base alone.
		/// </summary>
		public int GetKoyouHP( int snum, int player_snum, UnitParam[] player_unitlist )
		{
			if( snum == player_snum )
			{
				//セイシンの雇用HP問題対応(倍率にする。ユニットへの補正は勿論雇用HPに入る)
				int flag_seishin = CL15D.GetInt( CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, CurUnitNum );
				if( flag_seishin == 2 )	return player_unitlist[CurUnitNum].HP_Up;	//セイシンならユニット反映のみでCL15Dの元々の雇用＋ないよ
				else					return Koyou_HP_Base + player_unitlist[CurUnitNum].HP_Up;
			}
			else		return Koyou_HP_Base;
		}

		//================================================================
		#region//データ保存用

		public void Save( JalvirixSW sw )
		{
			sw.Write( "U_START" );//DとかVで、始まらない約束

			sw.Write( BaseUnitNum );
			sw.Write( CurUnitNum );
			sw.Write( CostRate );
			sw.Write( CurSeishinCost );

			sw.Write( Lv );
			sw.Write( Exp );
			sw.Write( Koudou );
			sw.Write( Koyou_HP_Base );

			sw.Write( CurHP );
			sw.Write( MaxHP );

			sw.Write( TurnEnd );
			sw.Write( (int)Status );

			sw.Write( ListNum_Kuroikiri );

			sw.Write("U_END");
		}
		public void Load( JalvirixSR sr )
		{//CNDは不定問題につき、あえて受けない

			if(sr.ReadString(1) != "U_START") MsgBox.Show( "ユニットデータ開始宣言がありません:"+sr.ReadString(0) );
			BaseUnitNum = sr.ReadInt(1);

			CurUnitNum = sr.ReadInt(1);
			// Name is restored from the table, not the stream. For an empty unit the rest is
			// consumed with ReadString(11), matching the eleven values Save writes between
			// CurUnitNum and U_END.
			if( BaseUnitNum != CL15C.NOUNIT )
			{
				Name			= CL15D.GetString( CL15D.FORMAT.UNIT, 0, DUNIT.NAME, BaseUnitNum );
				CostRate		= sr.ReadFloat(1);
				CurSeishinCost	= sr.ReadInt(1);

				Lv				= sr.ReadInt(1);
				Exp				= sr.ReadInt(1);
				Koudou			= sr.ReadInt(1);
				Koyou_HP_Base	= sr.ReadInt(1);

				CurHP			= sr.ReadInt(1);
				MaxHP			= sr.ReadInt(1);

				TurnEnd			= sr.ReadInt(1);
				Status			= (UNIT_STATUS)sr.ReadInt(1);

				ListNum_Kuroikiri = sr.ReadInt(1);
			}
			else
			{
				SetNoUnit();
				sr.ReadString(11);
			}


			if(sr.ReadString(1) != "U_END") MsgBox.Show( "ユニットデータ終了宣言がありません:"+sr.ReadString(0) );
		}


		/// <summary>
		/// Sets Koyou_HP_Base to -1, whereas a fresh NOUNIT construction leaves it at 0.
		/// </summary>
		public void SetNoUnit()
		{
			BaseUnitNum		= CL15C.NOUNIT;
			CurUnitNum		= CL15C.NOUNIT;
			CostRate		= 1f;
			CurSeishinCost	= 0;

			Name			= "";
			Lv				= 1;
			Exp				= 0;
			Koyou_HP_Base	= -1;
			CurHP			= -1;
			MaxHP			= -1;
			TurnEnd			= 0;
			Status			= UNIT_STATUS.NORMAL;
			ListNum_Kuroikiri = -1;
		}


		/// <summary>
		/// Copies identity, level, HP, turn and placement fields; CostRate, Cost_Base, Status and
		/// Koudou keep their values on this instance.
		/// </summary>
		public void Copy( UnitParam unit )
		{
			BaseUnitNum		= unit.BaseUnitNum;
			CurUnitNum		= unit.CurUnitNum;

			Name			= unit.Name;
			Lv				= unit.Lv;
			Exp				= unit.Exp;
			Koyou_HP_Base	= unit.Koyou_HP_Base;

			CurHP			= unit.CurHP;
			MaxHP			= unit.MaxHP;

			TurnEnd			= unit.TurnEnd;
			ListNum_Kuroikiri = unit.ListNum_Kuroikiri;
			CurSeishinCost	 = unit.CurSeishinCost;
		}


		#endregion
	}

	public class UnitKroikiri : UnitParam
	{
		public enum KUROIKIRI_TYPE
		{
			STATIC,		//固定式:めいれいし
			FLEXIBLE,	//可変式:何とかの塔(最終可変ボス)
			BOSS,		//ボス用:炎の大妖精
		}

		public int SyahonNum = -1;				//所属マップ番号
		public int PointNum		= -1;			//自分が所属するポイント番号
		public int PointPartNum = -1;			//自分が所属するポイントパーツ

		public KUROIKIRI_TYPE	Kuroikiri_Type = KUROIKIRI_TYPE.STATIC;
		public int				Seishin_Bonus = 0;	//修正力ボーナス値(==Lv)

		/// <summary>
		/// base(0) first fills the fields from unit table row 0, then Load replaces the saved
		/// fields from the stream.
		/// </summary>
		public UnitKroikiri( JalvirixSR sr ) : base( 0 )//収納データのかつての最初のユニット値は不問
		{
			Load( sr );
		}
		public UnitKroikiri( int list_kuroikiri, int snum, int hp_max, int hp ,
							 KUROIKIRI_TYPE type, int seishin_bonus,
							 int syahon, int ponum , int popartnum ) : base( snum )
		{
			ListNum_Kuroikiri = list_kuroikiri;
			MaxHP			= hp_max;		CurHP			= hp;

			Kuroikiri_Type	= type;	Seishin_Bonus	= seishin_bonus;

			SyahonNum		= syahon;
			// Placement is kept as map, point and part numbers rather than references;
			// UpdateListData re-links the unit through ListNum_Kuroikiri.
			PointNum		= ponum;//ポイントのboss_pointのポインターはもう使い物にならない
			PointPartNum	= popartnum;	//割り振りっぱなしなので注意。黒衣きり用の初期化処理を呼ばないと大変なことになる
		}

		/// <summary>
		/// These methods share the base signatures without override, so they hide them: a call
		/// through a UnitParam reference runs only the base block. ListNum_Kuroikiri is written
		/// twice, once in the base block and again here.
		/// </summary>
		public void Save( JalvirixSW sw )
		{
			base.Save( sw );

			sw.Write( ListNum_Kuroikiri );
			sw.Write( (int)Kuroikiri_Type );
			sw.Write( Seishin_Bonus );

			sw.Write( SyahonNum );

			sw.Write( PointNum );
			sw.Write( PointPartNum );
		}

		public void Load( JalvirixSR sr )
		{
			base.Load( sr );

			ListNum_Kuroikiri	= sr.ReadInt(1);
			Kuroikiri_Type		= (KUROIKIRI_TYPE)sr.ReadInt(1);
			Seishin_Bonus		= sr.ReadInt(1);

			SyahonNum			= sr.ReadInt(1);

			PointNum			= sr.ReadInt(1);
			PointPartNum		= sr.ReadInt(1);
		}

		/// <summary>
		/// Works only on the current map. It finds the first point part with a matching
		/// ListNum_Kuroikiri, copies that part's CurHP, and clears this unit when the HP is 0 or
		/// less. If no part matches, the unit is also cleared.
		/// </summary>
		public void UpdateListData( int cur_syahonnum, List<MapPoint> polist )
		{
			//セーブデータを読み直した時に、リストを黒衣きりに対応させる
			if( SyahonNum != cur_syahonnum ) return;

			for( int i=0; i<polist.Count; i++ )
			{
				for( int j=0; j<2; j++ )
				{
					if( polist[i].Unit[j].ListNum_Kuroikiri != ListNum_Kuroikiri ) continue;

					CurHP = polist[i].Unit[j].CurHP;//黒衣きりのほうのＨＰはそんなに使っていない。ポイント側のを使っている
					if( CurHP <= 0 )	SetNoUnit();
					return;
				}
			}
			SetNoUnit();//リストが一致しない。再度ポイント情報あると思うから安心するが良い
			//黒衣きりのほうは死んでポイントには張り付いていない
		}
	}
}
