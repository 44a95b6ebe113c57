/*
 * Wraps any SELECT in a T-SQL batch that opens a scrollable read-only cursor over it and fetches
 * one window of rows for paging. The caller passes the query text, a start row and a row count.
 * The returned string runs as one batch, and each FETCH in it yields its own result set.
 */
using System;
using System.Data.SqlClient;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Central
{
	public class PageControl
	{

		public static string GetPageControlSelectString(string inSelect, Int32 inStartRowNumber, Int32 inReadCount)
		{
			Int32	startRowNumber = inStartRowNumber;
			// The end row is exclusive. A start of 11 with a count of 5 gives an end of 16, so the
			// batch reads rows 11 through 15, five rows in all.
			Int32	endRowNumber = inStartRowNumber + inReadCount;

			// For a count of zero or less, both bounds become 0. FETCH ABSOLUTE 0 returns no row,
			// and the loop test 1 < 0 fails at once, so nothing is read.
			if (inReadCount < 1)
			{
				startRowNumber = 0;		//	該当行なしに決定
				endRowNumber = 0;
			}

			//	<-1->		暗黙のカーソル内の操作（カーソルを作成した日時以前のデータがその中の位置により追加される）								 
			//	<-3->		SELECTステートメントの開始を振りむかずトップに表示する場合、これが使える。？。

			return (
				string.Format(
					   "DECLARE @curRow int "                                              //	カーソル番号
					+ "DECLARE Select_Cur cursor SCROLL READ_ONLY FOR  {0} "            //	<-1-> スクロール可能で、読み込み専用
					+ "OPEN Select_Cur "                                                   //	カーソルを開く
					+ "SET @curRow = {1} "                                           //	<-3-> カーソルのトップポジション
					+ "FETCH ABSOLUTE @curRow FROM Select_Cur "                             //	１行読む
					+ "SET @curRow = @curRow+1 "                                            //	１行加算
					+ "WHILE @curRow < {2} " //	最後の行になるまでループ
					+ " BEGIN "
					+ "    FETCH NEXT FROM Select_Cur "                                //	１行読む
					+ "    SET @curRow = @curRow + 1 "                                 //	１行加算
					+ "    IF @@FETCH_STATUS != 0 "                                    //	フェッチステータスがゼロ以外なら
					+ "     BREAK "                                                     //	While文から抜け出す
					+ " END "
					+ "CLOSE Select_Cur "                                                  //	カーソルを閉じる
					+ "DEALLOCATE Select_Cur "                                             //	カーソルを開放する
					, inSelect, startRowNumber.ToString(), endRowNumber.ToString()));
		}

	}
}
