/*
 * Declares block kinds, a material erasability setting and BanLeSide, which picks the end pieces
 * ThanhBanLe attaches.
 */
using UnityEngine;

public enum BlockType {
  HOP,
  THANH_CO_DINH,
  THANH_CHUYEN_DONG,
  BAN_LE,
  BANG_CHUYEN,
  TAM_CHONG,
  KIM_TU_THAP,
  LO_XO,
  CUC_TA,
  SOI_DAY,
  BLOCK,
}

public enum MaterialType {
  NONE_ERASE,
  ERASABLE
}

public enum BanLeSide {
  HAI_BEN,
  TRAI,
  PHAI
}
